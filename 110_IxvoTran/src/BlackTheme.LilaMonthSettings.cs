/*
 * Builds the lila colour variant of the single-month and month-range calendar settings for
 * BlackTheme, storing both in the shared instance2 object. Each static method first prepares a
 * three-stop header gradient. It then creates a new settings object and fills it property by
 * property, so the object must exist before any property line runs. Font names and format strings
 * come from StringResources by numeric key rather than from literals. The two methods write
 * different fields of instance2, so they can run in either order, but each call replaces the
 * settings object the field held before.
 */
using System.Drawing;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

using IxvoTran.Drawing;

using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Brush = IxvoTran.Drawing.Brush;

internal sealed partial class BlackTheme : Theme
{
#region

	/// <summary>
	/// Fills instance2.monthSettings for the single-month view: grid cell layout, abbreviated
	/// weekday names, borderless day cells inside a purple-bordered month frame, and a gradient
	/// header. Calling it again discards the earlier object and any changes made to it since.
	/// </summary>
	private static void InitializeLilaMonthSettings()
	{
		// Both constructor colours are Color.Empty; the colours this brush carries are set through
		// the three-stop blend assigned below.
		LinearGradientBrush headerBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		headerBrush.Angle = (float)(90);
		// ColorBlend(3) sizes the blend for three stops, so the Positions and Colors arrays below
		// each hold exactly three entries in matching order, with entry i of Colors placed at
		// Positions[i].
		headerBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		// Positions run from 0 to 1, so White sits at the start, MediumOrchid at the midpoint 0.5
		// and Violet at the end.
		headerBrush.InterpolationColors.Positions = new float[] {(float)(0), (float)(0.5), (float)(1)};
		headerBrush.InterpolationColors.Colors = new Color[] {Color.White, Color.MediumOrchid, Color.Violet};

		// Every following line writes through this new object, so it must be created first.
		// DaySettings, Style and PaddingDaysStyle are used below without null checks, so the
		// constructor must leave them non-null even when it is passed null.
		instance2.monthSettings = new MonthSettings(null);
		instance2.monthSettings.CellLayout = MonthCellLayout.Grid;
		instance2.monthSettings.ContentsMargin = 0;
		instance2.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		// The same resource string is used for the first-day-of-month, first-day-of-year and
		// general day formats, so all three kinds of day label share one format.
		instance2.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(35575);
		instance2.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(35575);
		instance2.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(35575);
		instance2.monthSettings.DaySettings.HeaderPosition = Position.Top;
		// Day headers are 20 high, placed on top and not rotated. ShowToday is enabled, so the
		// today colours set further down apply.
		instance2.monthSettings.DaySettings.HeaderSize = 20;
		instance2.monthSettings.DaySettings.Margin = 0;
		instance2.monthSettings.DaySettings.RotateHeader = State.Disabled;
		instance2.monthSettings.DaySettings.ShowToday = State.Enabled;
		instance2.monthSettings.DaySettings.Style.Font = new Font(StringResources.GetString(35557), (float)(8), FontStyle.Regular);
		instance2.monthSettings.DaySettings.Style.TextColor = Color.Black;
		instance2.monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
		instance2.monthSettings.DaySettings.Style.TextShadowColor = Color.Black;
		instance2.monthSettings.DaySettings.Style.TextShadowOffset = 2;
		instance2.monthSettings.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance2.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		instance2.monthSettings.DaySettings.Style.TextTopMargin = 0;
		instance2.monthSettings.DaySettings.Style.TextRightMargin = 0;
		instance2.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// Day cells keep purple border colours, but every width is 0, here and in the header
		// borders below. The month-level Style further down sets the same sides to 1.
		instance2.monthSettings.DaySettings.Style.BorderTopColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.BorderTopWidth = 0;
		instance2.monthSettings.DaySettings.Style.BorderLeftColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.BorderLeftWidth = 0;
		instance2.monthSettings.DaySettings.Style.BorderBottomColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.BorderBottomWidth = 0;
		instance2.monthSettings.DaySettings.Style.BorderRightColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.BorderRightWidth = 0;
		instance2.monthSettings.DaySettings.Style.LineColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.FillColor = Color.White;
		// Day cells get no brush, only a white FillColor. The month-level Style instead gets a
		// transparent FillColor together with a pale solid brush.
		instance2.monthSettings.DaySettings.Style.Brush = null;
		instance2.monthSettings.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(35557), (float)(8), FontStyle.Regular);
		instance2.monthSettings.DaySettings.Style.HeaderTextColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.monthSettings.DaySettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 2;
		instance2.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance2.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		instance2.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		instance2.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		instance2.monthSettings.DaySettings.Style.HeaderBorderTopColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance2.monthSettings.DaySettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance2.monthSettings.DaySettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance2.monthSettings.DaySettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance2.monthSettings.DaySettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance2.monthSettings.DaySettings.Style.HeaderBrush = null;
		instance2.monthSettings.DaySettings.Style.Image = null;
		instance2.monthSettings.DaySettings.Style.ImageIndex = -2;
		instance2.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance2.monthSettings.DaySettings.Style.ImageTransparency = 255;
		// FromArgb with alpha 0 makes this colour fully transparent white. The orange
		// TodayFillColor on the next line is therefore the only opaque today colour set here.
		instance2.monthSettings.DaySettings.TodayColor = Color.FromArgb(0, 255, 255, 255);
		instance2.monthSettings.DaySettings.TodayFillColor = Color.Orange;
		instance2.monthSettings.DaySpacing = 1;
		// An alpha of 100 out of 255 gives black at about 39 percent opacity, with an offset of 3,
		// while the header shadow style itself is None.
		instance2.monthSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance2.monthSettings.HeaderShadowOffset = 3;
		instance2.monthSettings.HeaderShadowStyle = ShadowStyle.None;
		instance2.monthSettings.HeaderSpacing = -1;
		// The flags are combined with a bitwise OR, so the header shows both the title and the
		// month buttons. Removing one flag drops only that element.
		instance2.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
		instance2.monthSettings.HideTrailingWeeks = State.Disabled;
		// Leading and trailing week counts are both 0, and trailing weeks are not hidden.
		instance2.monthSettings.LeadingWeekCount = 0;
		instance2.monthSettings.MainHeaderHeight = 30;
		instance2.monthSettings.Margin = 1;
		// Padding days override only the text colour, the header text colour and the image index.
		// The three-argument FromArgb overload sets alpha to 255, so this pale mauve is opaque.
		instance2.monthSettings.PaddingDaysStyle.TextColor = Color.FromArgb(200, 160, 200);
		instance2.monthSettings.PaddingDaysStyle.HeaderTextColor = Color.FromArgb(200, 160, 200);
		// Padding days use image index -1, while the day and month styles use -2.
		instance2.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		instance2.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		instance2.monthSettings.ShowDayOfWeek = State.Enabled;
		instance2.monthSettings.ShowPaddingDays = State.Enabled;
		instance2.monthSettings.ShowPaddingItems = State.Disabled;
		instance2.monthSettings.FilterWeekends = State.Disabled;
		// The month-level body font is 8 pt regular and the header font is 9 pt bold, both named
		// by the same resource key. Each line creates its own Font instance.
		instance2.monthSettings.Style.Font = new Font(StringResources.GetString(35557), (float)(8), FontStyle.Regular);
		instance2.monthSettings.Style.TextColor = Color.Black;
		instance2.monthSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance2.monthSettings.Style.TextShadowColor = Color.Black;
		instance2.monthSettings.Style.TextShadowOffset = 2;
		instance2.monthSettings.Style.TextAlignment = TextAlignment.MiddleCenter;
		instance2.monthSettings.Style.TextLeftMargin = 0;
		instance2.monthSettings.Style.TextTopMargin = 0;
		instance2.monthSettings.Style.TextRightMargin = 0;
		instance2.monthSettings.Style.TextBottomMargin = 0;
		instance2.monthSettings.Style.BorderTopColor = Color.Purple;
		// All four sides of both the body border and the header border are 1 wide and purple, and
		// the line colour is violet.
		instance2.monthSettings.Style.BorderTopWidth = 1;
		instance2.monthSettings.Style.BorderLeftColor = Color.Purple;
		instance2.monthSettings.Style.BorderLeftWidth = 1;
		instance2.monthSettings.Style.BorderBottomColor = Color.Purple;
		instance2.monthSettings.Style.BorderBottomWidth = 1;
		instance2.monthSettings.Style.BorderRightColor = Color.Purple;
		instance2.monthSettings.Style.BorderRightWidth = 1;
		instance2.monthSettings.Style.LineColor = Color.Violet;
		instance2.monthSettings.Style.FillColor = Color.Transparent;
		// FromArgb(255, 240, 255) is an opaque, near-white lilac. Each settings object gets its
		// own new SolidBrush rather than a shared one.
		instance2.monthSettings.Style.Brush = new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.monthSettings.Style.HeaderFont = new Font(StringResources.GetString(35557), (float)(9), FontStyle.Bold);
		instance2.monthSettings.Style.HeaderTextColor = Color.Black;
		instance2.monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.monthSettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.monthSettings.Style.HeaderTextShadowOffset = 2;
		instance2.monthSettings.Style.HeaderTextLeftMargin = 0;
		instance2.monthSettings.Style.HeaderTextTopMargin = 0;
		instance2.monthSettings.Style.HeaderTextRightMargin = 0;
		instance2.monthSettings.Style.HeaderTextBottomMargin = 0;
		instance2.monthSettings.Style.HeaderBorderTopColor = Color.Purple;
		instance2.monthSettings.Style.HeaderBorderTopWidth = 1;
		instance2.monthSettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.monthSettings.Style.HeaderBorderLeftWidth = 1;
		instance2.monthSettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.monthSettings.Style.HeaderBorderBottomWidth = 1;
		instance2.monthSettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.monthSettings.Style.HeaderBorderRightWidth = 1;
		instance2.monthSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The style receives whatever Clone returns, cast with as, which yields null instead of
		// throwing if the result is not a Brush. The local headerBrush itself is never stored.
		instance2.monthSettings.Style.HeaderBrush = ((GraphicObject)headerBrush).Clone() as Brush;
		instance2.monthSettings.Style.Image = null;
		instance2.monthSettings.Style.ImageIndex = -2;
		instance2.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance2.monthSettings.Style.ImageTransparency = 255;
		instance2.monthSettings.SubHeaderHeight = 16;
		// The title format and the week header format are both read from StringResources keys.
		instance2.monthSettings.TitleFormat = StringResources.GetString(35567);
		instance2.monthSettings.TrailingWeekCount = 0;
		instance2.monthSettings.WeekHeaderFormat = StringResources.GetString(35476);
		instance2.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		instance2.monthSettings.WeekNumbersHeaderWidth = 0;
	}

	/// <summary>
	/// Fills instance2.monthRangeSettings for the multi-month view. It uses the same header
	/// gradient and purple borders as the month settings, but its own font key, title strings and
	/// layout of four months.
	/// </summary>
	private static void InitializeLilaMonthRangeSettings()
	{
		// Rebuilds the same gradient as the month view locally instead of sharing it, so each
		// settings object clones from its own brush.
		LinearGradientBrush headerBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		headerBrush.Angle = (float)(90);
		headerBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		headerBrush.InterpolationColors.Positions = new float[] {(float)(0), (float)(0.5), (float)(1)};
		headerBrush.InterpolationColors.Colors = new Color[] {Color.White, Color.MediumOrchid, Color.Violet};

		// As with the month settings, the new object must be assigned before its Style members are
		// written, and Style must be non-null after construction.
		instance2.monthRangeSettings = new MonthRangeSettings(null);
		instance2.monthRangeSettings.ContentsMargin = 0;
		// The range header is 24 high and shows the title plus the scroll buttons. Its shadow
		// values repeat those of the month view.
		instance2.monthRangeSettings.HeaderHeight = 24;
		instance2.monthRangeSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance2.monthRangeSettings.HeaderShadowOffset = 3;
		instance2.monthRangeSettings.HeaderShadowStyle = ShadowStyle.None;
		instance2.monthRangeSettings.HeaderSpacing = -1;
		instance2.monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
		instance2.monthRangeSettings.Margin = 1;
		instance2.monthRangeSettings.MonthSpacing = 0;
		// With 4 months at 2 per row, 4 / 2 gives 2 rows, which matches VisibleRows 2 at the end.
		// ScrollInterval 4 equals the month count.
		instance2.monthRangeSettings.MonthsPerRow = 2;
		instance2.monthRangeSettings.NumberOfMonths = 4;
		instance2.monthRangeSettings.ScrollInterval = 4;
		// The font name comes from a different resource key than the one used by the month view.
		instance2.monthRangeSettings.Style.Font = new Font(StringResources.GetString(35511), (float)(8), FontStyle.Regular);
		instance2.monthRangeSettings.Style.TextColor = Color.Black;
		instance2.monthRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance2.monthRangeSettings.Style.TextShadowColor = Color.Black;
		instance2.monthRangeSettings.Style.TextShadowOffset = 2;
		instance2.monthRangeSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance2.monthRangeSettings.Style.TextLeftMargin = 0;
		instance2.monthRangeSettings.Style.TextTopMargin = 0;
		instance2.monthRangeSettings.Style.TextRightMargin = 0;
		instance2.monthRangeSettings.Style.TextBottomMargin = 0;
		instance2.monthRangeSettings.Style.BorderTopColor = Color.Purple;
		instance2.monthRangeSettings.Style.BorderTopWidth = 1;
		instance2.monthRangeSettings.Style.BorderLeftColor = Color.Purple;
		instance2.monthRangeSettings.Style.BorderLeftWidth = 1;
		instance2.monthRangeSettings.Style.BorderBottomColor = Color.Purple;
		instance2.monthRangeSettings.Style.BorderBottomWidth = 1;
		instance2.monthRangeSettings.Style.BorderRightColor = Color.Purple;
		instance2.monthRangeSettings.Style.BorderRightWidth = 1;
		instance2.monthRangeSettings.Style.LineColor = Color.Violet;
		// Unlike the month-level Style, which has a transparent fill and centred text, the range
		// uses a white FillColor with the same pale brush and top-left text.
		instance2.monthRangeSettings.Style.FillColor = Color.White;
		instance2.monthRangeSettings.Style.Brush = new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.monthRangeSettings.Style.HeaderFont = new Font(StringResources.GetString(35511), (float)(9), FontStyle.Bold);
		instance2.monthRangeSettings.Style.HeaderTextColor = Color.Black;
		instance2.monthRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.monthRangeSettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.monthRangeSettings.Style.HeaderTextShadowOffset = 2;
		instance2.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
		instance2.monthRangeSettings.Style.HeaderTextTopMargin = 0;
		instance2.monthRangeSettings.Style.HeaderTextRightMargin = 0;
		instance2.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
		instance2.monthRangeSettings.Style.HeaderBorderTopColor = Color.Purple;
		instance2.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
		instance2.monthRangeSettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
		instance2.monthRangeSettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.monthRangeSettings.Style.HeaderBorderBottomWidth = 1;
		instance2.monthRangeSettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
		instance2.monthRangeSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance2.monthRangeSettings.Style.HeaderBrush = ((GraphicObject)headerBrush).Clone() as Brush;
		instance2.monthRangeSettings.Style.Image = null;
		instance2.monthRangeSettings.Style.ImageIndex = -2;
		instance2.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance2.monthRangeSettings.Style.ImageTransparency = 255;
		// The range title is built from its own format key plus a separate separator key, both
		// distinct from the month view's title format.
		instance2.monthRangeSettings.TitleFormat = StringResources.GetString(35505);
		instance2.monthRangeSettings.TitleSeparator = StringResources.GetString(35501);
		// Two visible rows agree with the 2 rows derived above from 4 months at 2 per row.
		instance2.monthRangeSettings.VisibleRows = 2;
	}

#endregion
}
