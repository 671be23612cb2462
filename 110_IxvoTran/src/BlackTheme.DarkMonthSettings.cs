/*
 * Builds two fixed appearance presets on the shared instance6 object: InitializeDarkMonthSettings
 * creates and fills monthSettings, and InitializeDarkMonthRangeSettings creates and fills
 * monthRangeSettings. Each method first stores a fresh settings object in its field, replacing any
 * earlier one, then assigns fonts, ARGB colors, borders, margins, brushes, formats and layout
 * values one by one. Font family names and format strings are read from StringResources by integer
 * id, and brushes are rebuilt from resource strings through GraphicObject.Deserialize. Neither
 * method returns anything, and each touches only its own field, so they can run in either order
 * but only after instance6 is non-null.
 */
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.WinForms;
using Brush = IxvoTran.Drawing.Brush;

sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Fills three style objects owned by the new MonthSettings: the day cells (DaySettings.Style),
	/// the month body and header (Style), and padding days (PaddingDaysStyle). It then sets the
	/// month's layout values. Every write goes through the instance6.monthSettings getter chain, so
	/// it must follow the constructor call below.
	/// </summary>
	static void InitializeDarkMonthSettings()
	{
		// Replacing the field gives each call a new object; the property writes below reach only
		// this object, never a previously stored one.
		instance6.monthSettings = new MonthSettings(null);
		// All month fonts take their family name from resource id 37830, so changing that resource
		// changes all four month fonts at once. Sizes are in points: 8.25 for day text, 9 for day
		// headers and month text, and 11.25 for the month header.
		instance6.monthSettings.DaySettings.Style.Font = new Font(StringResources.GetString(37830), 8.25f);
		// The day text and LineColor share opaque gray 116,116,116, and both are far darker than
		// the white day fill set below.
		instance6.monthSettings.DaySettings.Style.TextColor = Color.FromArgb(255, 116, 116, 116);
		instance6.monthSettings.DaySettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		// A shadow color and offset are assigned even though ShadowStyle is None. Alpha 40 of 255
		// makes this black about 16% opaque.
		instance6.monthSettings.DaySettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.DaySettings.Style.TextShadowOffset = 1;
		instance6.monthSettings.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance6.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		instance6.monthSettings.DaySettings.Style.TextTopMargin = 0;
		instance6.monthSettings.DaySettings.Style.TextRightMargin = 0;
		instance6.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// Every day cell gets a 1-pixel, light-gray (212,212,212) border on all four sides. The
		// matching header border widths below are all 0, so header borders use the same color but
		// have no width.
		instance6.monthSettings.DaySettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.BorderTopWidth = 1;
		instance6.monthSettings.DaySettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.BorderLeftWidth = 1;
		instance6.monthSettings.DaySettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.BorderBottomWidth = 1;
		instance6.monthSettings.DaySettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.BorderRightWidth = 1;
		instance6.monthSettings.DaySettings.Style.LineColor = Color.FromArgb(255, 116, 116, 116);
		// Day cells get an opaque white fill with no brush. The month body instead uses a dark
		// fill plus a deserialized brush.
		instance6.monthSettings.DaySettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
		instance6.monthSettings.DaySettings.Style.Brush = null;
		instance6.monthSettings.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(37830), 9f);
		instance6.monthSettings.DaySettings.Style.HeaderTextColor = Color.FromArgb(255, 213, 217, 225);
		instance6.monthSettings.DaySettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.DaySettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 1;
		instance6.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance6.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		instance6.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		instance6.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		instance6.monthSettings.DaySettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance6.monthSettings.DaySettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance6.monthSettings.DaySettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance6.monthSettings.DaySettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance6.monthSettings.DaySettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance6.monthSettings.DaySettings.Style.HeaderBrush = null;
		instance6.monthSettings.DaySettings.Style.Image = null;
		// An index of -1 together with a null Image leaves the day style with no image source. A
		// transparency value of 255 is the top of a 0–255 range.
		instance6.monthSettings.DaySettings.Style.ImageIndex = -1;
		instance6.monthSettings.DaySettings.Style.ImageTransparency = 255;
		instance6.monthSettings.DaySettings.Style.ImageAlignment = ImageAlignment.Center;
		// Day headers sit on top with a height of 20, and the cell margin is 0.
		instance6.monthSettings.DaySettings.Margin = 0;
		instance6.monthSettings.DaySettings.HeaderPosition = Position.Top;
		instance6.monthSettings.DaySettings.HeaderSize = 20;
		// Today highlighting is disabled, yet its colors are still set. The color is opaque red,
		// and the fill 0,255,255,255 has alpha 0, so it is fully transparent.
		instance6.monthSettings.DaySettings.ShowToday = State.Disabled;
		instance6.monthSettings.DaySettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
		instance6.monthSettings.DaySettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
		// Day label formats come from resources rather than literals.
		instance6.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(37863);
		// Both the first-of-month and first-of-year formats read resource id 37790, so they always
		// share one format string.
		instance6.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(37790);
		instance6.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(37790);
		instance6.monthSettings.DaySettings.RotateHeader = State.Disabled;
		// From here the month-level Style is set. Its text and line color is the light blue-gray
		// 176,195,207, drawn over an opaque dark fill of 69,74,84.
		instance6.monthSettings.Style.Font = new Font(StringResources.GetString(37830), 9f);
		instance6.monthSettings.Style.TextColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.Style.TextShadowOffset = 1;
		instance6.monthSettings.Style.TextAlignment = TextAlignment.MiddleLeft;
		instance6.monthSettings.Style.TextLeftMargin = 0;
		instance6.monthSettings.Style.TextTopMargin = 0;
		instance6.monthSettings.Style.TextRightMargin = 0;
		instance6.monthSettings.Style.TextBottomMargin = 0;
		instance6.monthSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.BorderTopWidth = 0;
		instance6.monthSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.BorderLeftWidth = 0;
		instance6.monthSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.BorderBottomWidth = 0;
		instance6.monthSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.BorderRightWidth = 0;
		instance6.monthSettings.Style.LineColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthSettings.Style.FillColor = Color.FromArgb(255, 69, 74, 84);
		// The deserialized object is cast to IxvoTran.Drawing.Brush through the alias at the top
		// of the file. A non-null result of another type throws InvalidCastException, while null
		// passes the cast.
		instance6.monthSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(37784));
		instance6.monthSettings.Style.HeaderFont = new Font(StringResources.GetString(37830), 11.25f);
		instance6.monthSettings.Style.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.Style.HeaderTextShadowOffset = 1;
		instance6.monthSettings.Style.HeaderTextLeftMargin = 0;
		instance6.monthSettings.Style.HeaderTextTopMargin = 0;
		instance6.monthSettings.Style.HeaderTextRightMargin = 0;
		instance6.monthSettings.Style.HeaderTextBottomMargin = 0;
		instance6.monthSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// The month header gets a 1-pixel border on the top, left and right edges and none on the
		// bottom.
		instance6.monthSettings.Style.HeaderBorderTopWidth = 1;
		instance6.monthSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.HeaderBorderLeftWidth = 1;
		instance6.monthSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.HeaderBorderBottomWidth = 0;
		instance6.monthSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthSettings.Style.HeaderBorderRightWidth = 1;
		instance6.monthSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// The header brush uses a different resource id (37812) from the body brush (37784), so
		// the two are deserialized separately.
		instance6.monthSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(37812));
		instance6.monthSettings.Style.Image = null;
		instance6.monthSettings.Style.ImageIndex = -1;
		instance6.monthSettings.Style.ImageTransparency = 255;
		instance6.monthSettings.Style.ImageAlignment = ImageAlignment.Center;
		// PaddingDaysStyle is set differently from the other two styles. Its fonts are null, its
		// alignments are Unspecified, and all border, line and fill colors are ARGB 0,0,0,0, which
		// is fully transparent. Its border widths and image transparency are -1, and its image
		// alignment is None. Only the text color (168 gray) and header text color are opaque.
		instance6.monthSettings.PaddingDaysStyle.Font = null;
		instance6.monthSettings.PaddingDaysStyle.TextColor = Color.FromArgb(255, 168, 168, 168);
		instance6.monthSettings.PaddingDaysStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.PaddingDaysStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.TextShadowOffset = 1;
		instance6.monthSettings.PaddingDaysStyle.TextAlignment = TextAlignment.Unspecified;
		instance6.monthSettings.PaddingDaysStyle.TextLeftMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.TextTopMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.TextRightMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.TextBottomMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.BorderTopColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.BorderTopWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.BorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.BorderLeftWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.BorderBottomColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.BorderBottomWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.BorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.BorderRightWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.LineColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.FillColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.Brush = null;
		instance6.monthSettings.PaddingDaysStyle.HeaderFont = null;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthSettings.PaddingDaysStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.HeaderTextShadowOffset = 1;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextLeftMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextTopMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextRightMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextBottomMargin = 0;
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderTopColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderTopWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderLeftWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderBottomColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderBottomWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance6.monthSettings.PaddingDaysStyle.HeaderBorderRightWidth = -1;
		instance6.monthSettings.PaddingDaysStyle.HeaderTextAlignment = TextAlignment.Unspecified;
		instance6.monthSettings.PaddingDaysStyle.HeaderBrush = null;
		instance6.monthSettings.PaddingDaysStyle.Image = null;
		instance6.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		instance6.monthSettings.PaddingDaysStyle.ImageTransparency = -1;
		instance6.monthSettings.PaddingDaysStyle.ImageAlignment = ImageAlignment.None;
		// Both flags are combined with a bitwise OR, so the header carries a title and month
		// buttons together.
		instance6.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
		instance6.monthSettings.ShowDayOfWeek = State.Enabled;
		instance6.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		// Padding days and, further below, padding items are both enabled.
		instance6.monthSettings.ShowPaddingDays = State.Enabled;
		instance6.monthSettings.DaySpacing = 0;
		instance6.monthSettings.ContentsMargin = 0;
		instance6.monthSettings.Margin = 1;
		instance6.monthSettings.HeaderSpacing = 0;
		// The main header is 28 high and the sub-header is 24. The month-range header below also
		// uses 28.
		instance6.monthSettings.MainHeaderHeight = 28;
		instance6.monthSettings.SubHeaderHeight = 24;
		// Week numbers get no header width, which matches WeekHeaderStyle.None above;
		// WeekHeaderFormat is still read from resource 37707.
		instance6.monthSettings.WeekNumbersHeaderWidth = 0;
		// The title format comes from resource 37715. Day-of-week names use the abbreviated form.
		instance6.monthSettings.TitleFormat = StringResources.GetString(37715);
		instance6.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		instance6.monthSettings.WeekHeaderFormat = StringResources.GetString(37707);
		instance6.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		instance6.monthSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance6.monthSettings.HeaderShadowOffset = 3;
		// With zero leading and trailing weeks and HideTrailingWeeks disabled, the grid adds no
		// extra weeks before or after the month.
		instance6.monthSettings.LeadingWeekCount = 0;
		instance6.monthSettings.TrailingWeekCount = 0;
		instance6.monthSettings.CellLayout = MonthCellLayout.Grid;
		instance6.monthSettings.HideTrailingWeeks = State.Disabled;
		instance6.monthSettings.ShowPaddingItems = State.Enabled;
		// Weekends are not filtered out of the grid.
		instance6.monthSettings.FilterWeekends = State.Disabled;
	}
	/// <summary>
	/// Fills the month-range container: one Style for its body and header, followed by grid,
	/// header, title and scroll values. It uses its own resource ids throughout, so it shares no
	/// font family, brush or format string with InitializeDarkMonthSettings.
	/// </summary>
	static void InitializeDarkMonthRangeSettings()
	{
		// Same ordering rule as in InitializeDarkMonthSettings: this must run before any monthRangeSettings
		// property is set.
		instance6.monthRangeSettings = new MonthRangeSettings(null);
		// The range fonts use family id 37575, at 8.25 points for text and 11.25 for the header.
		instance6.monthRangeSettings.Style.Font = new Font(StringResources.GetString(37575), 8.25f);
		instance6.monthRangeSettings.Style.TextColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthRangeSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthRangeSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		// The text shadow offset is 2 here, against 1 in every month style, but the shadow style
		// is still None.
		instance6.monthRangeSettings.Style.TextShadowOffset = 2;
		instance6.monthRangeSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance6.monthRangeSettings.Style.TextLeftMargin = 0;
		instance6.monthRangeSettings.Style.TextTopMargin = 0;
		instance6.monthRangeSettings.Style.TextRightMargin = 0;
		instance6.monthRangeSettings.Style.TextBottomMargin = 0;
		instance6.monthRangeSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.BorderTopWidth = 0;
		instance6.monthRangeSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.BorderLeftWidth = 0;
		instance6.monthRangeSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.BorderBottomWidth = 0;
		instance6.monthRangeSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.BorderRightWidth = 0;
		instance6.monthRangeSettings.Style.LineColor = Color.FromArgb(255, 176, 195, 207);
		// This body fill has the same opaque 69,74,84 as the month Style, though its brush comes
		// from resource 37618.
		instance6.monthRangeSettings.Style.FillColor = Color.FromArgb(255, 69, 74, 84);
		instance6.monthRangeSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(37618));
		instance6.monthRangeSettings.Style.HeaderFont = new Font(StringResources.GetString(37575), 11.25f);
		instance6.monthRangeSettings.Style.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
		instance6.monthRangeSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthRangeSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance6.monthRangeSettings.Style.HeaderTextShadowOffset = 1;
		instance6.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
		instance6.monthRangeSettings.Style.HeaderTextTopMargin = 0;
		instance6.monthRangeSettings.Style.HeaderTextRightMargin = 0;
		instance6.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
		instance6.monthRangeSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// The header border pattern matches the month header: 1 pixel on the top, left and right,
		// and 0 on the bottom.
		instance6.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
		instance6.monthRangeSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
		instance6.monthRangeSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.HeaderBorderBottomWidth = 0;
		instance6.monthRangeSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance6.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
		// Range header text is centered, while the month header text is left-aligned (MiddleLeft).
		instance6.monthRangeSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The header brush is deserialized from resource 37527 and cast like the others, so a
		// non-Brush result throws.
		instance6.monthRangeSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(37527));
		instance6.monthRangeSettings.Style.Image = null;
		instance6.monthRangeSettings.Style.ImageIndex = -1;
		instance6.monthRangeSettings.Style.ImageTransparency = 255;
		instance6.monthRangeSettings.Style.ImageAlignment = ImageAlignment.Center;
		// A 2-column by 2-row grid holds 2 × 2 = 4 months, which equals NumberOfMonths below.
		// Changing one of these three values alone breaks that match.
		instance6.monthRangeSettings.MonthsPerRow = 2;
		instance6.monthRangeSettings.VisibleRows = 2;
		instance6.monthRangeSettings.NumberOfMonths = 4;
		instance6.monthRangeSettings.ContentsMargin = 0;
		instance6.monthRangeSettings.Margin = 1;
		// A margin of 1 with zero contents margin and zero month spacing mirrors the month
		// settings, which also use Margin 1 and ContentsMargin 0.
		instance6.monthRangeSettings.MonthSpacing = 0;
		// The Title and Buttons flags are combined with a bitwise OR, so both are shown in the
		// range header.
		instance6.monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
		instance6.monthRangeSettings.HeaderHeight = 28;
		// HeaderSpacing is -1 here, while InitializeDarkMonthSettings uses 0. The two values are not
		// interchangeable.
		instance6.monthRangeSettings.HeaderSpacing = -1;
		// The title format (37515) and the separator (40405) both come from resources.
		instance6.monthRangeSettings.TitleFormat = StringResources.GetString(37515);
		instance6.monthRangeSettings.TitleSeparator = StringResources.GetString(40405);
		instance6.monthRangeSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance6.monthRangeSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance6.monthRangeSettings.HeaderShadowOffset = 3;
		// ScrollInterval is 4, the same value as NumberOfMonths and as the 2 × 2 grid above.
		instance6.monthRangeSettings.ScrollInterval = 4;
	}
}
