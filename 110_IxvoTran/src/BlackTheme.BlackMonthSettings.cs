/*
 * Builds the black theme's month view and month range view appearance by creating fresh
 * MonthSettings and MonthRangeSettings objects and setting each of their style, layout and format
 * properties explicitly. The two static methods are independent of each other. Each one replaces a
 * single field on instance5, so instance5 must be assigned before either runs. Fonts take their
 * family name from string resources, and the fill and header brushes are rebuilt from serialized
 * resources. Colors are fixed ARGB values in which opaque grays on a dark fill dominate.
 */
using System.Text;
using System.Drawing;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Fills instance5.monthSettings in three blocks: the per-day cell style and day options, then
	/// the month's own style, then the padding-day style, then the month-level layout and header
	/// flags.
	/// </summary>
	private static void InitializeBlackMonthSettings()
	{
		// Assigning a new object discards whatever the field held before, so rerunning this
		// rebuilds the whole month look rather than patching it. If instance5 is null, this line
		// throws NullReferenceException.
		instance5.monthSettings = new MonthSettings(null);
		// Font(string, float) takes the resource string as the family name and the size in points.
		// 8.25pt is 11 pixels at 96 DPI. Day text uses this size, day headers use 9pt and the
		// month header uses 11.25pt, all from the same family resource.
		instance5.monthSettings.DaySettings.Style.Font = new Font(StringResources.GetString(31701), 8.25f);
		// ARGB (255, 201, 201, 201) is an opaque light gray. It is shared by day text, day
		// borders, day lines and day header text.
		instance5.monthSettings.DaySettings.Style.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
		// The shadow color is black at alpha 40, about 16% opacity. It and the 1-pixel offset are
		// assigned even though ShadowStyle is None, and every text and header-text shadow color in
		// this file uses the same black at alpha 40.
		instance5.monthSettings.DaySettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.DaySettings.Style.TextShadowOffset = 1;
		instance5.monthSettings.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		instance5.monthSettings.DaySettings.Style.TextTopMargin = 0;
		instance5.monthSettings.DaySettings.Style.TextRightMargin = 0;
		instance5.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// Day cells get a 1-pixel border on all four sides, while the day header borders further
		// down all have width 0.
		instance5.monthSettings.DaySettings.Style.BorderTopColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.BorderTopWidth = 1;
		instance5.monthSettings.DaySettings.Style.BorderLeftColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.BorderLeftWidth = 1;
		instance5.monthSettings.DaySettings.Style.BorderBottomColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.BorderBottomWidth = 1;
		instance5.monthSettings.DaySettings.Style.BorderRightColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.BorderRightWidth = 1;
		instance5.monthSettings.DaySettings.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		// Day cells fill with opaque white (255, 255, 255). The month's own Style.FillColor below
		// is the dark (40, 40, 40); the two are separate properties and neither is derived from
		// the other.
		instance5.monthSettings.DaySettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
		instance5.monthSettings.DaySettings.Style.Brush = null;
		instance5.monthSettings.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(31701), 9f);
		instance5.monthSettings.DaySettings.Style.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.monthSettings.DaySettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 1;
		instance5.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance5.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		instance5.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		instance5.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		// The header border colors mix 212 and 201 grays, but all four header border widths are 0.
		instance5.monthSettings.DaySettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance5.monthSettings.DaySettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance5.monthSettings.DaySettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance5.monthSettings.DaySettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance5.monthSettings.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.monthSettings.DaySettings.Style.HeaderBrush = null;
		instance5.monthSettings.DaySettings.Style.Image = null;
		// An ImageIndex of -1 pairs with a null Image. ImageTransparency 255 is the top of a byte
		// range, the same value the month and range styles use.
		instance5.monthSettings.DaySettings.Style.ImageIndex = -1;
		instance5.monthSettings.DaySettings.Style.ImageTransparency = 255;
		instance5.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance5.monthSettings.DaySettings.Margin = 0;
		// The day header sits at the top of each cell and is 20 high, with a 9pt font and
		// MiddleLeft text alignment.
		instance5.monthSettings.DaySettings.HeaderPosition = Position.Top;
		instance5.monthSettings.DaySettings.HeaderSize = 20;
		// ShowToday is disabled, yet TodayColor is set to opaque red and TodayFillColor to alpha
		// 0, which is fully transparent white.
		instance5.monthSettings.DaySettings.ShowToday = State.Disabled;
		instance5.monthSettings.DaySettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
		instance5.monthSettings.DaySettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
		// All three day formats come from resources. The first-day-of-month and first-day-of-year
		// formats share resource 31689, while ordinary days use 31684.
		instance5.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(31684);
		instance5.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(31689);
		instance5.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(31689);
		instance5.monthSettings.DaySettings.RotateHeader = State.Disabled;
		// From here the properties belong to the month-level style rather than to individual days.
		// The font is the same family resource at 9pt, with MiddleLeft text alignment instead of
		// the days' TopLeft.
		instance5.monthSettings.Style.Font = new Font(StringResources.GetString(31701), 9f);
		instance5.monthSettings.Style.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.monthSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.Style.TextShadowOffset = 1;
		instance5.monthSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.monthSettings.Style.TextLeftMargin = 0;
		instance5.monthSettings.Style.TextTopMargin = 0;
		instance5.monthSettings.Style.TextRightMargin = 0;
		instance5.monthSettings.Style.TextBottomMargin = 0;
		// All four month border widths are 0, each paired with a 212 gray.
		instance5.monthSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.Style.BorderTopWidth = 0;
		instance5.monthSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.Style.BorderLeftWidth = 0;
		instance5.monthSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.Style.BorderBottomWidth = 0;
		instance5.monthSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.Style.BorderRightWidth = 0;
		instance5.monthSettings.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		// The fill brush comes from a serialized graphic stored as a string resource; the cast
		// fails at startup if that resource does not deserialize to a IxvoTran.Drawing.Brush, so
		// FillColor on the line above applies only where the brush does not cover it.
		instance5.monthSettings.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(31716));
		instance5.monthSettings.Style.HeaderFont = new Font(StringResources.GetString(31701), 11.25f);
		instance5.monthSettings.Style.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.monthSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.Style.HeaderTextShadowOffset = 1;
		instance5.monthSettings.Style.HeaderTextLeftMargin = 0;
		instance5.monthSettings.Style.HeaderTextTopMargin = 0;
		instance5.monthSettings.Style.HeaderTextRightMargin = 0;
		instance5.monthSettings.Style.HeaderTextBottomMargin = 0;
		// The month header has 1-pixel borders on the top, left and right in 201 gray. Its bottom
		// border width is 0, so only three sides carry a width.
		instance5.monthSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.HeaderBorderTopWidth = 1;
		instance5.monthSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.HeaderBorderLeftWidth = 1;
		instance5.monthSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthSettings.Style.HeaderBorderBottomWidth = 0;
		instance5.monthSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthSettings.Style.HeaderBorderRightWidth = 1;
		instance5.monthSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		// Same deserialize-and-cast pattern as Style.Brush, but from a different resource, so the
		// header and body brushes can differ.
		instance5.monthSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(31641));
		instance5.monthSettings.Style.Image = null;
		instance5.monthSettings.Style.ImageIndex = -1;
		instance5.monthSettings.Style.ImageTransparency = 255;
		instance5.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// The padding-day style uses null fonts, Unspecified alignments, -1 widths and alpha-0
		// colors, a different set of values from the day and month styles. Only its two text
		// colors, an opaque (139, 147, 134), have any opacity.
		instance5.monthSettings.PaddingDaysStyle.Font = null;
		instance5.monthSettings.PaddingDaysStyle.TextColor = Color.FromArgb(255, 139, 147, 134);
		instance5.monthSettings.PaddingDaysStyle.TextShadowStyle = ShadowStyle.None;
		instance5.monthSettings.PaddingDaysStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.TextShadowOffset = 1;
		instance5.monthSettings.PaddingDaysStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance5.monthSettings.PaddingDaysStyle.TextLeftMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.TextTopMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.TextRightMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.TextBottomMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.BorderTopColor = Color.FromArgb(0, 0, 0, 0);
		// Border widths here are -1, not the 0 used for the other styles' hidden borders. Keep the
		// two values distinct when editing, because the shown code assigns each as its own value.
		instance5.monthSettings.PaddingDaysStyle.BorderTopWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.BorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.BorderLeftWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.BorderBottomColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.BorderBottomWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.BorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.BorderRightWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.LineColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.FillColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.Brush = null;
		instance5.monthSettings.PaddingDaysStyle.HeaderFont = null;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextColor = Color.FromArgb(255, 139, 147, 134);
		instance5.monthSettings.PaddingDaysStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.HeaderTextShadowOffset = 1;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextLeftMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextTopMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextRightMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextBottomMargin = 0;
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderTopColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderTopWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderLeftWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderBottomColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderBottomWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance5.monthSettings.PaddingDaysStyle.HeaderBorderRightWidth = -1;
		instance5.monthSettings.PaddingDaysStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance5.monthSettings.PaddingDaysStyle.HeaderBrush = null;
		instance5.monthSettings.PaddingDaysStyle.Image = null;
		instance5.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		// This style is the only one with ImageTransparency -1 and ImageAlignment None; the other
		// two styles use 255 and Center.
		instance5.monthSettings.PaddingDaysStyle.ImageTransparency = -1;
		instance5.monthSettings.PaddingDaysStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.None;
		// The flags are combined with bitwise OR, so the month header carries both the title and
		// the month buttons. Removing one flag keeps the other.
		instance5.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
		instance5.monthSettings.ShowDayOfWeek = State.Enabled;
		// With no week header style, the WeekNumbersHeaderWidth of 0 set below matches, and
		// RotateWeekHeaderTexts is disabled as well.
		instance5.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		// Padding days are shown and drawn with PaddingDaysStyle. ShowPaddingItems, further down,
		// is also enabled.
		instance5.monthSettings.ShowPaddingDays = State.Enabled;
		instance5.monthSettings.DaySpacing = 0;
		instance5.monthSettings.ContentsMargin = 0;
		instance5.monthSettings.Margin = 1;
		instance5.monthSettings.HeaderSpacing = 0;
		// MainHeaderHeight 28 is the same value as monthRangeSettings.HeaderHeight, and the
		// sub-header is 24.
		instance5.monthSettings.MainHeaderHeight = 28;
		instance5.monthSettings.SubHeaderHeight = 24;
		instance5.monthSettings.WeekNumbersHeaderWidth = 0;
		instance5.monthSettings.TitleFormat = StringResources.GetString(26596);
		instance5.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		instance5.monthSettings.WeekHeaderFormat = StringResources.GetString(26516);
		instance5.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		instance5.monthSettings.HeaderShadowStyle = ShadowStyle.None;
		instance5.monthSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.monthSettings.HeaderShadowOffset = 3;
		// Leading and trailing week counts are both 0, HideTrailingWeeks is disabled and the cells
		// are laid out as a Grid.
		instance5.monthSettings.LeadingWeekCount = 0;
		instance5.monthSettings.TrailingWeekCount = 0;
		instance5.monthSettings.CellLayout = MonthCellLayout.Grid;
		instance5.monthSettings.HideTrailingWeeks = State.Disabled;
		instance5.monthSettings.ShowPaddingItems = State.Enabled;
		instance5.monthSettings.FilterWeekends = State.Disabled;
	}
	/// <summary>
	/// Fills instance5.monthRangeSettings with its style, then the grid of months, header options,
	/// title text and scroll step.
	/// </summary>
	private static void InitializeBlackMonthRangeSettings()
	{
		// As with monthSettings, a new object replaces the field, and this line requires instance5
		// to be non-null.
		instance5.monthRangeSettings = new MonthRangeSettings(null);
		// The font family comes from resource 26400, not the 31701 used by the month settings, so
		// the two views can use different families.
		instance5.monthRangeSettings.Style.Font = new Font(StringResources.GetString(26400), 8.25f);
		instance5.monthRangeSettings.Style.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.monthRangeSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		// The text shadow offset is 2 here, the only text shadow offset in this file that is not
		// 1.
		instance5.monthRangeSettings.Style.TextShadowOffset = 2;
		instance5.monthRangeSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.monthRangeSettings.Style.TextLeftMargin = 0;
		instance5.monthRangeSettings.Style.TextTopMargin = 0;
		instance5.monthRangeSettings.Style.TextRightMargin = 0;
		instance5.monthRangeSettings.Style.TextBottomMargin = 0;
		instance5.monthRangeSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.BorderTopWidth = 0;
		instance5.monthRangeSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.BorderLeftWidth = 0;
		instance5.monthRangeSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.BorderBottomWidth = 0;
		instance5.monthRangeSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.BorderRightWidth = 0;
		instance5.monthRangeSettings.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthRangeSettings.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		// Brush and HeaderBrush each deserialize resource 26310 through their own call and apply
		// the same cast to IxvoTran.Drawing.Brush.
		instance5.monthRangeSettings.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(26310));
		instance5.monthRangeSettings.Style.HeaderFont = new Font(StringResources.GetString(26400), 11.25f);
		instance5.monthRangeSettings.Style.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.monthRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.monthRangeSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.monthRangeSettings.Style.HeaderTextShadowOffset = 1;
		instance5.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
		instance5.monthRangeSettings.Style.HeaderTextTopMargin = 0;
		instance5.monthRangeSettings.Style.HeaderTextRightMargin = 0;
		instance5.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
		instance5.monthRangeSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
		instance5.monthRangeSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
		instance5.monthRangeSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.HeaderBorderBottomWidth = 0;
		instance5.monthRangeSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
		// The range header text is centered (MiddleCenter), whereas the month header text is
		// MiddleLeft.
		instance5.monthRangeSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance5.monthRangeSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(26310));
		instance5.monthRangeSettings.Style.Image = null;
		instance5.monthRangeSettings.Style.ImageIndex = -1;
		instance5.monthRangeSettings.Style.ImageTransparency = 255;
		instance5.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// MonthsPerRow × VisibleRows = 2 × 2 = 4, the same as NumberOfMonths. The shown code sets
		// the three values independently, so keep them in step when changing any one of them.
		instance5.monthRangeSettings.MonthsPerRow = 2;
		instance5.monthRangeSettings.VisibleRows = 2;
		instance5.monthRangeSettings.NumberOfMonths = 4;
		instance5.monthRangeSettings.ContentsMargin = 0;
		instance5.monthRangeSettings.Margin = 1;
		instance5.monthRangeSettings.MonthSpacing = 0;
		instance5.monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
		instance5.monthRangeSettings.HeaderHeight = 28;
		// HeaderSpacing is -1 here, while monthSettings.HeaderSpacing is 0.
		instance5.monthRangeSettings.HeaderSpacing = -1;
		// The title format and the title separator both come from resources.
		instance5.monthRangeSettings.TitleFormat = StringResources.GetString(26338);
		instance5.monthRangeSettings.TitleSeparator = StringResources.GetString(26178);
		instance5.monthRangeSettings.HeaderShadowStyle = ShadowStyle.None;
		instance5.monthRangeSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.monthRangeSettings.HeaderShadowOffset = 3;
		// The scroll interval of 4 equals NumberOfMonths and the 2 × 2 grid.
		instance5.monthRangeSettings.ScrollInterval = 4;
	}
}
