/*
 * Fills one MonthSettings object with fixed fonts, colors, borders, brushes, formats and sizes for
 * this theme's month view, and stores it in instance4.monthSettings. A single private static
 * method replaces the whole object, then sets the day-cell style, the month-level style, the
 * padding-days style and finally the month-wide switches and sizes. Font families, date formats
 * and several brushes are read from StringResources by number, so their actual values live in that
 * table. Every assignment goes through instance4, so instance4 must already be set when the method
 * runs.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

#pragma warning disable 1591, 612

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Properties are written one by one in source order; where a property is assigned twice, the
	/// later assignment is the one that stays. Nothing is read back, and each call starts from a
	/// new object, so calling it again rebuilds the settings from scratch.
	/// </summary>
	private static void InitializeVistaMonthSettings()
	{
		// A new MonthSettings replaces any earlier one, so no value from a previous call carries
		// over. Any property not set below keeps whatever the constructor gives for a null
		// argument.
		instance4.monthSettings = new MonthSettings(null);
		// Each Font here is a separate instance, even where family and size repeat. The family
		// name comes from resource 48911 and the size is 8 points.
		instance4.monthSettings.DaySettings.Style.Font = new Font(StringResources.GetString(48911), 8f);
		// The three-argument FromArgb gives an opaque color (alpha 255). Here that means white
		// text with a black shadow offset by 1.
		instance4.monthSettings.DaySettings.Style.TextColor = Color.FromArgb(255, 255, 255);
		instance4.monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.Fading;
		instance4.monthSettings.DaySettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.DaySettings.Style.TextShadowOffset = 1;
		instance4.monthSettings.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		instance4.monthSettings.DaySettings.Style.TextTopMargin = 0;
		instance4.monthSettings.DaySettings.Style.TextRightMargin = 0;
		instance4.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// The four-argument form puts alpha first, so (0, 255, 255, 255) is fully transparent.
		// Every side of the day border is also given width 0.
		instance4.monthSettings.DaySettings.Style.BorderTopColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.BorderTopWidth = 0;
		instance4.monthSettings.DaySettings.Style.BorderLeftColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.BorderLeftWidth = 0;
		instance4.monthSettings.DaySettings.Style.BorderBottomColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.BorderBottomWidth = 0;
		instance4.monthSettings.DaySettings.Style.BorderRightColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.BorderRightWidth = 0;
		// The shade (39, 44, 63) is repeated for the month style's LineColor and all four month
		// header borders, so changing it means editing each of those lines.
		instance4.monthSettings.DaySettings.Style.LineColor = Color.FromArgb(39, 44, 63);
		instance4.monthSettings.DaySettings.Style.FillColor = Color.FromArgb(255, 255, 255);
		instance4.monthSettings.DaySettings.Style.Brush = null;
		instance4.monthSettings.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(48911), 8f);
		instance4.monthSettings.DaySettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
		instance4.monthSettings.DaySettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 1;
		instance4.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance4.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		instance4.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		instance4.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		instance4.monthSettings.DaySettings.Style.HeaderBorderTopColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance4.monthSettings.DaySettings.Style.HeaderBorderLeftColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		// Of the four day-header borders, only the bottom one has an opaque color and a width of
		// 1.
		instance4.monthSettings.DaySettings.Style.HeaderBorderBottomColor = Color.FromArgb(89, 95, 103);
		instance4.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 1;
		instance4.monthSettings.DaySettings.Style.HeaderBorderRightColor = Color.FromArgb(0, 255, 255, 255);
		instance4.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance4.monthSettings.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// The header brush is rebuilt from a serialized form held in resource 48905. The explicit
		// cast throws InvalidCastException if the deserialized object is not an
		// IxvoTran.Drawing.Brush, and a null result stays null.
		instance4.monthSettings.DaySettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(48905));
		instance4.monthSettings.DaySettings.Style.Image = null;
		// With Image null and ImageIndex -1, no image is selected for the day style.
		instance4.monthSettings.DaySettings.Style.ImageIndex = -1;
		instance4.monthSettings.DaySettings.Style.ImageTransparency = 255;
		instance4.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance4.monthSettings.DaySettings.Margin = 0;
		instance4.monthSettings.DaySettings.HeaderPosition = Position.Top;
		// HeaderSize 20 applies along the Top position chosen on the line above. The day cell
		// Margin is 0.
		instance4.monthSettings.DaySettings.HeaderSize = 20;
		// Today is marked with the same opaque orange (255, 140, 0) for both the outline color and
		// the fill color.
		instance4.monthSettings.DaySettings.ShowToday = State.Enabled;
		instance4.monthSettings.DaySettings.TodayColor = Color.FromArgb(255, 140, 0);
		instance4.monthSettings.DaySettings.TodayFillColor = Color.FromArgb(255, 140, 0);
		// All three day formats read the same resource 48867, so the first day of a month or year
		// is labelled like any other day. They need different resource strings to be told apart.
		instance4.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(48867);
		instance4.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(48867);
		instance4.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(48867);
		instance4.monthSettings.DaySettings.RotateHeader = State.Disabled;
		// The month-level style is separate from DaySettings.Style. Its text is centered rather
		// than top-left, and its header font is 9-point bold instead of 8-point regular.
		instance4.monthSettings.Style.Font = new Font(StringResources.GetString(48911), 8f);
		instance4.monthSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
		instance4.monthSettings.Style.TextShadowStyle = ShadowStyle.Fading;
		instance4.monthSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.Style.TextShadowOffset = 1;
		instance4.monthSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance4.monthSettings.Style.TextLeftMargin = 0;
		instance4.monthSettings.Style.TextTopMargin = 0;
		instance4.monthSettings.Style.TextRightMargin = 0;
		instance4.monthSettings.Style.TextBottomMargin = 0;
		// These border colors are set, but every border width is 0.
		instance4.monthSettings.Style.BorderTopColor = Color.FromArgb(212, 208, 200);
		instance4.monthSettings.Style.BorderTopWidth = 0;
		instance4.monthSettings.Style.BorderLeftColor = Color.FromArgb(212, 208, 200);
		instance4.monthSettings.Style.BorderLeftWidth = 0;
		instance4.monthSettings.Style.BorderBottomColor = Color.FromArgb(128, 128, 128);
		instance4.monthSettings.Style.BorderBottomWidth = 0;
		instance4.monthSettings.Style.BorderRightColor = Color.FromArgb(128, 128, 128);
		instance4.monthSettings.Style.BorderRightWidth = 0;
		instance4.monthSettings.Style.LineColor = Color.FromArgb(39, 44, 63);
		// FillColor is a flat gray (94, 94, 94), and Brush is also assigned, deserialized from
		// resource 48864.
		instance4.monthSettings.Style.FillColor = Color.FromArgb(94, 94, 94);
		instance4.monthSettings.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(48864));
		instance4.monthSettings.Style.HeaderFont = new Font(StringResources.GetString(48911), 9f, FontStyle.Bold);
		instance4.monthSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
		instance4.monthSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.Style.HeaderTextShadowOffset = 1;
		instance4.monthSettings.Style.HeaderTextLeftMargin = 0;
		instance4.monthSettings.Style.HeaderTextTopMargin = 0;
		instance4.monthSettings.Style.HeaderTextRightMargin = 0;
		instance4.monthSettings.Style.HeaderTextBottomMargin = 0;
		// Unlike the day headers, the month header has all four borders at width 1, in the same
		// shade as LineColor.
		instance4.monthSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.monthSettings.Style.HeaderBorderTopWidth = 1;
		instance4.monthSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.monthSettings.Style.HeaderBorderLeftWidth = 1;
		instance4.monthSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.monthSettings.Style.HeaderBorderBottomWidth = 1;
		instance4.monthSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.monthSettings.Style.HeaderBorderRightWidth = 1;
		instance4.monthSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// The month header brush is deserialized from resource 48809 and cast the same way as the
		// day header brush.
		instance4.monthSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(48809));
		instance4.monthSettings.Style.Image = null;
		instance4.monthSettings.Style.ImageIndex = -1;
		instance4.monthSettings.Style.ImageTransparency = 255;
		instance4.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// Unlike the two styles above, this one uses null fonts, fully transparent colors, -1
		// widths and Unspecified alignments for most entries. Opaque values are set only for the
		// text colors, one header border color, the shadows and the header brush.
		instance4.monthSettings.PaddingDaysStyle.Font = null;
		instance4.monthSettings.PaddingDaysStyle.TextColor = Color.FromArgb(128, 128, 128);
		instance4.monthSettings.PaddingDaysStyle.TextShadowStyle = ShadowStyle.None;
		// The body-text shadow color, offset and style are assigned again after ImageAlignment. As
		// a result, black, offset 1 and Fading replace None, alpha-150 black and offset 2.
		instance4.monthSettings.PaddingDaysStyle.TextShadowColor = Color.FromArgb(150, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.TextShadowOffset = 2;
		instance4.monthSettings.PaddingDaysStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance4.monthSettings.PaddingDaysStyle.TextLeftMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.TextTopMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.TextRightMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.TextBottomMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.BorderTopColor = Color.FromArgb(0, 0, 0, 0);
		// These borders use width -1, where the other two styles use 0.
		instance4.monthSettings.PaddingDaysStyle.BorderTopWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.BorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.BorderLeftWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.BorderBottomColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.BorderBottomWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.BorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.BorderRightWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.LineColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.FillColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.Brush = null;
		instance4.monthSettings.PaddingDaysStyle.HeaderFont = null;
		// Header text is light gray (211, 211, 211), while padding-day body text is the darker
		// gray (128, 128, 128).
		instance4.monthSettings.PaddingDaysStyle.HeaderTextColor = Color.FromArgb(211, 211, 211);
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowStyle = ShadowStyle.None;
		// The header shadow style, color and offset are set again just after HeaderTextAlignment.
		// That leaves Fading, opaque black and offset 1 in place of the values here.
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowColor = Color.FromArgb(150, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowOffset = 2;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextLeftMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextTopMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextRightMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextBottomMargin = 0;
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderTopColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderTopWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderLeftColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderLeftWidth = -1;
		// This header bottom color is opaque, but its width is -1, the same as the other sides.
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderBottomColor = Color.FromArgb(129, 135, 153);
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderBottomWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderRightColor = Color.FromArgb(0, 0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.HeaderBorderRightWidth = -1;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowOffset = 1;
		instance4.monthSettings.PaddingDaysStyle.HeaderTextShadowStyle = ShadowStyle.Fading;
		// The padding-day header brush is deserialized from resource 48641.
		instance4.monthSettings.PaddingDaysStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(48641));
		instance4.monthSettings.PaddingDaysStyle.Image = null;
		instance4.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		// ImageTransparency is -1 here, where the other styles use 255, and ImageAlignment is None
		// rather than Center.
		instance4.monthSettings.PaddingDaysStyle.ImageTransparency = -1;
		instance4.monthSettings.PaddingDaysStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.None;
		instance4.monthSettings.PaddingDaysStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.monthSettings.PaddingDaysStyle.TextShadowOffset = 1;
		instance4.monthSettings.PaddingDaysStyle.TextShadowStyle = ShadowStyle.Fading;
		// HeaderStyle is a flags value. OR-ing Title and MonthButtons turns on both, and further
		// flags would be added the same way.
		instance4.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
		instance4.monthSettings.HideTrailingWeeks = State.Disabled;
		instance4.monthSettings.ShowDayOfWeek = State.Enabled;
		// WeekHeaderStyle is None, WeekNumbersHeaderWidth below is 0, and a WeekHeaderFormat from
		// resource 47584 is still assigned.
		instance4.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		instance4.monthSettings.ShowPaddingDays = State.Enabled;
		instance4.monthSettings.ShowPaddingItems = State.Disabled;
		instance4.monthSettings.FilterWeekends = State.Disabled;
		// Day cells are 2 apart, headers are 1 apart, the main header is 24 high and the sub
		// header is 16 high. Both margins are 0.
		instance4.monthSettings.DaySpacing = 2;
		instance4.monthSettings.ContentsMargin = 0;
		instance4.monthSettings.Margin = 0;
		instance4.monthSettings.HeaderSpacing = 1;
		instance4.monthSettings.MainHeaderHeight = 24;
		instance4.monthSettings.SubHeaderHeight = 16;
		instance4.monthSettings.WeekNumbersHeaderWidth = 0;
		// The title format string comes from resource 47611, and day-of-week names use the
		// abbreviated form.
		instance4.monthSettings.TitleFormat = StringResources.GetString(47611);
		instance4.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		instance4.monthSettings.WeekHeaderFormat = StringResources.GetString(47584);
		instance4.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		// The month header shadow is black at alpha 100 of 255, so it is partly transparent, and
		// it is offset by 2.
		instance4.monthSettings.HeaderShadowStyle = ShadowStyle.Fading;
		instance4.monthSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance4.monthSettings.HeaderShadowOffset = 2;
		// Leading and trailing week counts are both 0, and HideTrailingWeeks is disabled above.
		instance4.monthSettings.LeadingWeekCount = 0;
		instance4.monthSettings.TrailingWeekCount = 0;
		// CellLayout is the last assignment, so once the method returns, every value set above is
		// final for this MonthSettings.
		instance4.monthSettings.CellLayout = MonthCellLayout.Grid;
	}
}

#pragma warning restore 1591, 612
