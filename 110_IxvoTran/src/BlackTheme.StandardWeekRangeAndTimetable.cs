/*
 * Fills the BlackTheme singleton with default settings for two scheduling views: a week-range
 * calendar and a timetable. Each private static method builds a fresh settings object, stores it
 * in an instance field, and then assigns every property through `BlackTheme.Instance`.
 * `BlackTheme.Instance` must already exist when either method runs, because every line
 * dereferences it. Neither method reads what the other sets, so they can run in either order. The
 * `SolidBrush` alias binds that name to the IxvoTran drawing type, because `System.Drawing` is
 * imported too. Without the alias, every `new SolidBrush(...)` here would be ambiguous.
 */
using System.Drawing;
using IxvoTran;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Builds the default week-range look. Settings are grouped into three layers: top-level
	/// options, `DaySettings` with its own `Style` for each day cell, and an outer `Style` for the
	/// whole view. Being private and static, it can only be called from inside BlackTheme, and it
	/// returns nothing. Its result is the object left in `weekRangeConfig`.
	/// </summary>
	private static void InitializeStandardWeekRangeSettings()
	{
		// Creating the object comes first because every later line writes through this field.
		// Calling the method again replaces the object outright. Anything that kept a reference to
		// the earlier object still holds the old one, with its old values.
		BlackTheme.Instance.weekRangeConfig = new WeekRangeSettings(null);
		// Zero-height day-name header with a one-unit gap between days. `ShowDayOfWeek` is still
		// enabled further down, with the abbreviated format set on the next line.
		BlackTheme.Instance.weekRangeConfig.DayDistance = 1;
		BlackTheme.Instance.weekRangeConfig.DayNamesHeaderHeight = 0;
		BlackTheme.Instance.weekRangeConfig.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		// One resource string serves all three day-header formats (first of month, first of year,
		// general), so every day header is formatted the same way. To make the first day of a
		// month or year stand out, give these three lines different strings.
		BlackTheme.Instance.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(20116);
		BlackTheme.Instance.weekRangeConfig.DaySettings.FirstDayOfYearFormat = StringResources.GetString(20116);
		BlackTheme.Instance.weekRangeConfig.DaySettings.GeneralFormat = StringResources.GetString(20116);
		// The day header sits above each day, 20 units tall, with no margin and no rotation.
		BlackTheme.Instance.weekRangeConfig.DaySettings.HeaderPosition = Position.Top;
		BlackTheme.Instance.weekRangeConfig.DaySettings.HeaderSize = 20;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Margin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.RotateHeader = State.Disabled;
		// Today highlighting is off, yet `TodayColor` and `TodayFillColor` are still given orange
		// below. Enabling this flag alone is enough to use them.
		BlackTheme.Instance.weekRangeConfig.DaySettings.ShowToday = State.Disabled;
		// Each `new Font` call makes its own `System.Drawing.Font` instance at 8 points, since the
		// point is the default unit for this constructor. The day style, the day header and the
		// outer style each hold a separate font object, so changing or replacing one leaves the
		// others alone.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.Font = new Font(StringResources.GetString(20097), 8f, FontStyle.Regular);
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextColor = SystemColors.ControlText;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
		// All text and header-text margins in this method are 0, so text starts right at the cell
		// edge set by `TextAlignment`.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
		// Borders follow a raised pattern: light colours top and left, dark colours bottom and
		// right. Every width in this method is 0, so only the colours are recorded. The same
		// pattern is repeated for the header borders and for the outer `Style`.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderTopWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.BorderRightWidth = 0;
		// `LineColor` and `FillColor` use the window-frame and window system colours. They follow
		// the user's system colour scheme instead of fixed values.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.LineColor = SystemColors.WindowFrame;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.FillColor = SystemColors.Window;
		// The day style keeps `Brush` null while giving `FillColor` a value. The outer `Style`
		// below is the one that gets a real `SolidBrush`.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.Brush = null;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(20097), 8f, FontStyle.Regular);
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextColor = SystemColors.ControlText;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
		// Day headers centre their text, while the day body text above aligns top-left.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.HeaderBrush = null;
		// `Image` null with `ImageIndex` -2 is the pair used in every style in this file. Copy
		// both values together when adding another style.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.Image = null;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.ImageIndex = -2;
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.ImageAlignment = ImageAlignment.Center;
		// `byte.MaxValue` is 255, the top of the byte range. Every style in this file uses this
		// same transparency value.
		BlackTheme.Instance.weekRangeConfig.DaySettings.Style.ImageTransparency = byte.MaxValue;
		// Orange is also the colour chosen for `NowColor` and `NowFillColor` in the timetable, so
		// the current-day and current-time markers share one colour.
		BlackTheme.Instance.weekRangeConfig.DaySettings.TodayColor = Color.Orange;
		BlackTheme.Instance.weekRangeConfig.DaySettings.TodayFillColor = Color.Orange;
		// Both month brushes are null, so even and odd months get no separate brush from this
		// theme.
		BlackTheme.Instance.weekRangeConfig.EvenMonthsBrush = null;
		// Weekend grouping is on, with a title separator from the string resources that is
		// distinct from the main `TitleSeparator` set near the end.
		BlackTheme.Instance.weekRangeConfig.GroupWeekends = State.Enabled;
		BlackTheme.Instance.weekRangeConfig.GroupWeekendsTitleSeparator = StringResources.GetString(19351);
		// `Color.FromArgb(100, 0, 0, 0)` is black at an alpha of 100 out of 255, about 39 percent
		// opacity. The shadow style is None on the next lines, so the colour and the offset of 3
		// only take effect if a caller changes `HeaderShadowStyle`. The timetable sets the same
		// three values.
		BlackTheme.Instance.weekRangeConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		BlackTheme.Instance.weekRangeConfig.HeaderShadowOffset = 3;
		BlackTheme.Instance.weekRangeConfig.HeaderShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.weekRangeConfig.HeaderStyle = WeekRangeHeaderStyle.None;
		// `ReferenceHeaderHeight` and `TimePeriodHeaderHeight` are both 0 here, alongside this
		// margin of 1.
		BlackTheme.Instance.weekRangeConfig.Margin = 1;
		BlackTheme.Instance.weekRangeConfig.OddMonthsBrush = null;
		BlackTheme.Instance.weekRangeConfig.ReferenceHeaderHeight = 0;
		BlackTheme.Instance.weekRangeConfig.ShowDayOfWeek = State.Enabled;
		// The outer `Style` starts here. It mirrors the day style's layout but centres its text
		// and adds text-shadow settings. Those shadow settings are inert while `TextShadowStyle`
		// is None.
		BlackTheme.Instance.weekRangeConfig.Style.Font = new Font(StringResources.GetString(20097), 8f, FontStyle.Regular);
		BlackTheme.Instance.weekRangeConfig.Style.TextColor = SystemColors.ControlText;
		BlackTheme.Instance.weekRangeConfig.Style.TextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.weekRangeConfig.Style.TextShadowColor = Color.Black;
		BlackTheme.Instance.weekRangeConfig.Style.TextShadowOffset = 2;
		BlackTheme.Instance.weekRangeConfig.Style.TextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.weekRangeConfig.Style.TextLeftMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.TextTopMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.TextRightMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.TextBottomMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.BorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.Style.BorderTopWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.BorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.Style.BorderLeftWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.BorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.Style.BorderBottomWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.BorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.Style.BorderRightWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.LineColor = SystemColors.WindowFrame;
		BlackTheme.Instance.weekRangeConfig.Style.FillColor = SystemColors.Window;
		// The outer brush is a solid brush in the same system colour as `FillColor`, so both
		// describe one window background.
		BlackTheme.Instance.weekRangeConfig.Style.Brush = new SolidBrush(SystemColors.Window);
		// Only the outer header font is bold; the day header font above is regular.
		BlackTheme.Instance.weekRangeConfig.Style.HeaderFont = new Font(StringResources.GetString(20097), 8f, FontStyle.Bold);
		// Header text uses the highlight-text colour over an `ActiveCaption` brush, the pairing
		// the timetable repeats for its own header.
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextColor = SystemColors.HighlightText;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextShadowColor = Color.Black;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextShadowOffset = 2;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextTopMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextRightMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBorderRightWidth = 0;
		BlackTheme.Instance.weekRangeConfig.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// This brush gives the outer header its caption colour, whereas the day-level
		// `HeaderBrush` stays null.
		BlackTheme.Instance.weekRangeConfig.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
		BlackTheme.Instance.weekRangeConfig.Style.Image = null;
		BlackTheme.Instance.weekRangeConfig.Style.ImageIndex = -2;
		BlackTheme.Instance.weekRangeConfig.Style.ImageAlignment = ImageAlignment.Center;
		BlackTheme.Instance.weekRangeConfig.Style.ImageTransparency = byte.MaxValue;
		BlackTheme.Instance.weekRangeConfig.TimePeriodHeaderHeight = 0;
		// Title format and separator both come from the string resources, so changing how the
		// title reads means changing those entries, not this code.
		BlackTheme.Instance.weekRangeConfig.TitleFormat = StringResources.GetString(30517);
		BlackTheme.Instance.weekRangeConfig.TitleSeparator = StringResources.GetString(30504);
		// One week per row, in one column, five rows tall: five week rows are visible at once.
		BlackTheme.Instance.weekRangeConfig.ViewStyle = WeekRangeViewStyle.WeekPerRow;
		BlackTheme.Instance.weekRangeConfig.VisibleColumns = 1;
		BlackTheme.Instance.weekRangeConfig.VisibleRows = 5;
	}

	/// <summary>
	/// Builds the default timetable look. It sets top-level sizes and flags, then four style
	/// blocks: `CellStyle`, the outer `Style`, `TimelineStyle` and `WorkTimeCellStyle`, plus the
	/// working-hours range. Like the week-range method, it is private, static and returns nothing.
	/// Its result is the object left in `timetableSettings`.
	/// </summary>
	private static void InitializeStandardTimetableSettings()
	{
		// A new object replaces any earlier one, and it must exist before the property writes that
		// follow.
		BlackTheme.Instance.timetableSettings = new TimetableSettings(null);
		// Columns can be resized by the user. `MinColumnSize` further down sets the floor at 20.
		BlackTheme.Instance.timetableSettings.AllowResizeColumns = State.Enabled;
		// `CellSize` is 25 units per cell, and `CellTime` below gives each cell 30 minutes.
		BlackTheme.Instance.timetableSettings.CellSize = 25;
		// The cell font is left null. Only the outer `Style` gets an explicit font in this method,
		// so a caller reading `CellStyle.Font` must expect null.
		BlackTheme.Instance.timetableSettings.CellStyle.Font = null;
		BlackTheme.Instance.timetableSettings.CellStyle.TextColor = SystemColors.ControlText;
		BlackTheme.Instance.timetableSettings.CellStyle.TextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.CellStyle.TextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.CellStyle.TextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.CellStyle.TextAlignment = TextAlignment.TopLeft;
		BlackTheme.Instance.timetableSettings.CellStyle.TextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.TextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.TextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.TextBottomMargin = 0;
		// Unlike the raised light/dark pattern elsewhere, timetable cells draw all four borders in
		// the window-frame colour at width 1. Cell edges are therefore actually drawn, not just
		// coloured.
		BlackTheme.Instance.timetableSettings.CellStyle.BorderTopColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderTopWidth = 1;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderLeftColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderLeftWidth = 1;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderBottomColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderBottomWidth = 1;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderRightColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.CellStyle.BorderRightWidth = 1;
		BlackTheme.Instance.timetableSettings.CellStyle.LineColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.CellStyle.FillColor = SystemColors.Window;
		BlackTheme.Instance.timetableSettings.CellStyle.Brush = null;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderFont = null;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextColor = SystemColors.ControlText;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
		// Cell header borders keep the raised light/dark colours at width 0. The working-time
		// style later uses the window-frame colour here instead.
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.timetableSettings.CellStyle.HeaderBrush = null;
		BlackTheme.Instance.timetableSettings.CellStyle.Image = null;
		BlackTheme.Instance.timetableSettings.CellStyle.ImageIndex = -2;
		BlackTheme.Instance.timetableSettings.CellStyle.ImageAlignment = ImageAlignment.Center;
		BlackTheme.Instance.timetableSettings.CellStyle.ImageTransparency = byte.MaxValue;
		// `TimeSpanFactory.FromMinutes` takes a long, hence `30L`. The same call builds
		// `SnapInterval`, so both are 30 minutes; change them together to keep snapping aligned
		// with cells.
		BlackTheme.Instance.timetableSettings.CellTime = TimeSpanFactory.FromMinutes(30L);
		// `ColumnBandSize` 5 and `DayHeaderMinSize` 20 are fixed sizes in the same units as
		// `CellSize`.
		BlackTheme.Instance.timetableSettings.ColumnBandSize = 5;
		// A day-header brush is set even though `ShowDayHeader` is Disabled further down. It only
		// shows once that flag is enabled.
		BlackTheme.Instance.timetableSettings.DayHeaderBrush = new SolidBrush(SystemColors.Window);
		BlackTheme.Instance.timetableSettings.DayHeaderMinSize = 20;
		BlackTheme.Instance.timetableSettings.EnableAutoDayChange = State.Disabled;
		// Collisions and day items are on; auto day change, weekend work and snapping are off.
		BlackTheme.Instance.timetableSettings.EnableCollisions = State.Enabled;
		BlackTheme.Instance.timetableSettings.EnableWorkOnWeekends = State.Disabled;
		BlackTheme.Instance.timetableSettings.EnableDayItems = State.Enabled;
		BlackTheme.Instance.timetableSettings.EnableSnapping = State.Disabled;
		// `EndTime` is a plain integer, unlike `CellTime` and `SnapInterval`, which are spans from
		// `TimeSpanFactory`.
		BlackTheme.Instance.timetableSettings.EndTime = 1440;
		BlackTheme.Instance.timetableSettings.ExpandActiveItemOn = ItemAction.None;
		// The general format and the header date format both come from the string resources.
		BlackTheme.Instance.timetableSettings.GeneralFormat = StringResources.GetString(31805);
		// Hours are grouped one at a time.
		BlackTheme.Instance.timetableSettings.GroupHours = State.Enabled;
		BlackTheme.Instance.timetableSettings.GroupHourCount = 1;
		BlackTheme.Instance.timetableSettings.HeaderDateFormat = StringResources.GetString(32731);
		// Same shadow values as the week-range header: black at alpha 100 of 255, offset 3, style
		// None, so no shadow is drawn until the style changes.
		BlackTheme.Instance.timetableSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		BlackTheme.Instance.timetableSettings.HeaderShadowOffset = 3;
		BlackTheme.Instance.timetableSettings.HeaderShadowStyle = ShadowStyle.None;
		// The info header gets a brush and a size of 20 but is switched off by `ShowInfoHeader`.
		// These values wait for that flag.
		BlackTheme.Instance.timetableSettings.InfoHeaderBrush = new SolidBrush(SystemColors.Window);
		BlackTheme.Instance.timetableSettings.InfoHeaderSize = 20;
		BlackTheme.Instance.timetableSettings.ItemOffset = 0;
		// With `SubHeaderSize` 0 set later, the main header at 24 is the only header band given a
		// size here.
		BlackTheme.Instance.timetableSettings.MainHeaderSize = 24;
		// Up to four all-day items, with day items enabled above.
		BlackTheme.Instance.timetableSettings.MaxAllDayItems = 4;
		// `MaxItemSize` 0 alongside `MinItemSize` 15.
		BlackTheme.Instance.timetableSettings.MaxItemSize = 0;
		BlackTheme.Instance.timetableSettings.MinColumnSize = 20;
		BlackTheme.Instance.timetableSettings.MinItemSize = 15;
		BlackTheme.Instance.timetableSettings.MinuteFormat = MinuteFormat.LeadingZero;
		// Orange matches the week-range today colour. `ShowCurrentTime` is Disabled below, so
		// these colours stay unused until that flag is enabled.
		BlackTheme.Instance.timetableSettings.NowColor = Color.Orange;
		BlackTheme.Instance.timetableSettings.NowFillColor = Color.Orange;
		// `Orientation` is written with its full namespace so the name binds to the WinForms
		// scheduling enum, whatever other imported namespaces contain.
		BlackTheme.Instance.timetableSettings.Orientation = IxvoTran.Scheduling.WinForms.Orientation.Vertical;
		BlackTheme.Instance.timetableSettings.ReverseGrouping = State.Disabled;
		// Header and timeline texts are rotated.
		BlackTheme.Instance.timetableSettings.RotateHeaderTexts = State.Enabled;
		BlackTheme.Instance.timetableSettings.RotateTimelineTexts = State.Enabled;
		BlackTheme.Instance.timetableSettings.ScrollStep = 1;
		// A second timeline offset of 1 is stored, but `SecondTimelineStyle` is None, written with
		// its full namespace for the same reason as `Orientation`.
		BlackTheme.Instance.timetableSettings.SecondTimelineOffset = 1;
		BlackTheme.Instance.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
		// Clicking a day header selects the whole day, though the day header itself is hidden by
		// the flag a few lines down.
		BlackTheme.Instance.timetableSettings.SelectWholeDayOnHeaderClick = State.Enabled;
		// AM display goes with `TwelveHourFormat` enabled near the end, and minutes are shown with
		// a leading zero in hour headers.
		BlackTheme.Instance.timetableSettings.ShowAM = State.Enabled;
		BlackTheme.Instance.timetableSettings.ShowCurrentTime = State.Disabled;
		BlackTheme.Instance.timetableSettings.ShowDayHeader = State.Disabled;
		BlackTheme.Instance.timetableSettings.ShowInfoHeader = State.Disabled;
		// Item spans, the more-items cue, padding and work time are shown; navigation buttons are
		// not.
		BlackTheme.Instance.timetableSettings.ShowItemSpans = State.Enabled;
		BlackTheme.Instance.timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
		BlackTheme.Instance.timetableSettings.ShowMoreItemsCue = State.Enabled;
		BlackTheme.Instance.timetableSettings.ShowNavigationButtons = State.Disabled;
		BlackTheme.Instance.timetableSettings.ShowPadding = State.Enabled;
		BlackTheme.Instance.timetableSettings.ShowWorkTime = State.Enabled;
		// Same 30-minute span as `CellTime`, built by the same factory call.
		BlackTheme.Instance.timetableSettings.SnapInterval = TimeSpanFactory.FromMinutes(30L);
		// The timetable font name comes from a different resource string than the week-range
		// fonts, so the two views can use different typefaces.
		BlackTheme.Instance.timetableSettings.Style.Font = new Font(StringResources.GetString(32762), 8f, FontStyle.Regular);
		BlackTheme.Instance.timetableSettings.Style.TextColor = SystemColors.ControlText;
		BlackTheme.Instance.timetableSettings.Style.TextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.Style.TextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.Style.TextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.Style.TextAlignment = TextAlignment.TopLeft;
		BlackTheme.Instance.timetableSettings.Style.TextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.TextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.TextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.TextBottomMargin = 0;
		// The outer style keeps the raised light/dark border colours but, unlike the week-range
		// style, uses width 1, so these borders are drawn.
		BlackTheme.Instance.timetableSettings.Style.BorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.Style.BorderTopWidth = 1;
		BlackTheme.Instance.timetableSettings.Style.BorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.Style.BorderLeftWidth = 1;
		BlackTheme.Instance.timetableSettings.Style.BorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.Style.BorderBottomWidth = 1;
		BlackTheme.Instance.timetableSettings.Style.BorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.Style.BorderRightWidth = 1;
		BlackTheme.Instance.timetableSettings.Style.LineColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.Style.FillColor = SystemColors.Window;
		BlackTheme.Instance.timetableSettings.Style.Brush = new SolidBrush(SystemColors.Window);
		// Bold header font, `HighlightText` colour and an `ActiveCaption` header brush: the same
		// header pairing as the week-range outer style.
		BlackTheme.Instance.timetableSettings.Style.HeaderFont = new Font(StringResources.GetString(32762), 8f, FontStyle.Bold);
		BlackTheme.Instance.timetableSettings.Style.HeaderTextColor = SystemColors.HighlightText;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextBottomMargin = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.Style.HeaderBorderRightWidth = 0;
		BlackTheme.Instance.timetableSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.timetableSettings.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
		BlackTheme.Instance.timetableSettings.Style.Image = null;
		BlackTheme.Instance.timetableSettings.Style.ImageIndex = -2;
		BlackTheme.Instance.timetableSettings.Style.ImageAlignment = ImageAlignment.Center;
		BlackTheme.Instance.timetableSettings.Style.ImageTransparency = byte.MaxValue;
		BlackTheme.Instance.timetableSettings.SubHeaderSize = 0;
		// Timeline width 40 with padding 10.
		BlackTheme.Instance.timetableSettings.TimelineSize = 40;
		BlackTheme.Instance.timetableSettings.TimelinePadding = 10;
		BlackTheme.Instance.timetableSettings.TimelineStyle.Font = null;
		// Timeline text and lines use `ActiveCaptionText`, which is meant to read on the
		// `ActiveCaption` brush set for this style below.
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextColor = SystemColors.ActiveCaptionText;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextAlignment = TextAlignment.TopLeft;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.TextBottomMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderTopWidth = 1;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.TimelineStyle.BorderRightWidth = 1;
		// Lines in the timeline use the caption-text colour instead of the window-frame colour
		// used in the cell styles.
		BlackTheme.Instance.timetableSettings.TimelineStyle.LineColor = SystemColors.ActiveCaptionText;
		BlackTheme.Instance.timetableSettings.TimelineStyle.FillColor = SystemColors.Window;
		// `FillColor` stays the window colour, while the brush paints the timeline in the caption
		// colour. The header brush further down uses the same caption colour.
		BlackTheme.Instance.timetableSettings.TimelineStyle.Brush = new SolidBrush(SystemColors.ActiveCaption);
		// The timeline header font is null, like the timeline body font.
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderFont = null;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextColor = SystemColors.ActiveCaptionText;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderTopColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderLeftColor = SystemColors.ControlLight;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderBottomColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderRightColor = SystemColors.ControlDark;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 0;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.timetableSettings.TimelineStyle.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
		BlackTheme.Instance.timetableSettings.TimelineStyle.Image = null;
		BlackTheme.Instance.timetableSettings.TimelineStyle.ImageIndex = -2;
		BlackTheme.Instance.timetableSettings.TimelineStyle.ImageAlignment = ImageAlignment.Center;
		BlackTheme.Instance.timetableSettings.TimelineStyle.ImageTransparency = byte.MaxValue;
		// Twelve-hour display, paired with `ShowAM` set earlier.
		BlackTheme.Instance.timetableSettings.TwelveHourFormat = State.Enabled;
		// Zoom is off, so `ZoomFactor` 100 at the end of the method is only stored.
		BlackTheme.Instance.timetableSettings.UseZoom = State.Disabled;
		// One visible column.
		BlackTheme.Instance.timetableSettings.VisibleColumns = 1;
		// The working-time cell style copies `CellStyle` value for value: window-frame borders at
		// width 1, window fill, null fonts and brushes. With these defaults, working hours look
		// like other cells until one of these values is changed.
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.Font = null;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextColor = SystemColors.ControlText;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextAlignment = TextAlignment.TopLeft;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderTopColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderLeftColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderBottomColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderRightColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.LineColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.FillColor = SystemColors.Window;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.Brush = null;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextColor = SystemColors.ControlText;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = ShadowStyle.None;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = Color.Black;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 2;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
		// Header borders here use the window-frame colour at width 0. This is the only place where
		// this style differs from `CellStyle`, which uses light/dark header colours.
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = SystemColors.WindowFrame;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.Image = null;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.ImageIndex = -2;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.ImageAlignment = ImageAlignment.Center;
		BlackTheme.Instance.timetableSettings.WorkTimeCellStyle.ImageTransparency = byte.MaxValue;
		// Working time runs from hour 8 to hour 17, a nine-hour span, which is 18 steps of the
		// 30-minute `CellTime`. `ShowWorkTime` is enabled above, so this range is in use by
		// default.
		BlackTheme.Instance.timetableSettings.WorkTimeEndHour = 17;
		BlackTheme.Instance.timetableSettings.WorkTimeStartHour = 8;
		// A zoom factor of 100 with `UseZoom` Disabled above.
		BlackTheme.Instance.timetableSettings.ZoomFactor = 100;
	}
}
