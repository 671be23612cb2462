/*
 * Builds the month view and month range configuration for the theme object held in the static
 * field instance3. It replaces each settings object with a new one and then assigns its properties
 * one by one. The two private static methods share only that field: InitializeSilverMonthSettings
 * writes instance3.monthSettings and InitializeSilverMonthRangeSettings writes
 * instance3.monthRangeSettings, so neither depends on the other having run. Both need instance3 to
 * be assigned beforehand, since every statement dereferences it. Format strings and font family
 * names are fetched from StringResources by numeric key rather than written inline.
 */
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using IxvoTran.Drawing;

    internal sealed partial class BlackTheme : IxvoTran.Scheduling.WinForms.Theme
    {
        /// <summary>
        /// Replaces instance3.monthSettings as a whole, so calling it again discards any changes
        /// made to the earlier object and creates new Font and brush objects. Properties that are
        /// not assigned below, such as most of PaddingDaysStyle, keep whatever the new
        /// MonthSettings(null) gives them.
        /// </summary>
        private static void InitializeSilverMonthSettings()
        {
            // The new object must be stored before the assignments that follow, because they all
            // go through the field. Without this line they would write into the previous object,
            // or throw if the field is still null.
            BlackTheme.instance3.monthSettings = new MonthSettings(null);

            BlackTheme.instance3.monthSettings.CellLayout = MonthCellLayout.Grid;
            BlackTheme.instance3.monthSettings.ContentsMargin = 0;
            BlackTheme.instance3.monthSettings.DayOfWeekFormat = DayOfWeekFormat.SingleLetter;
            // All three day formats are read from the same resource key, so the first day of a
            // month, the first day of a year and all other days share one format string. Giving
            // any of them its own look means pointing it at a different key.
            BlackTheme.instance3.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(47081);
            BlackTheme.instance3.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(47081);
            BlackTheme.instance3.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(47081);
            BlackTheme.instance3.monthSettings.DaySettings.HeaderPosition = Position.Top;
            BlackTheme.instance3.monthSettings.DaySettings.HeaderSize = 20;
            BlackTheme.instance3.monthSettings.DaySettings.Margin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.RotateHeader = State.Disabled;
            // The colors for the current day are set after the Style block, as TodayColor and
            // TodayFillColor.
            BlackTheme.instance3.monthSettings.DaySettings.ShowToday = State.Enabled;

            // The day text font and the day header font below are both 7 point and take their
            // family from the same key 46998 as the month style's 8 point fonts. A change of face
            // therefore goes through that one resource, while sizes are set line by line.
            BlackTheme.instance3.monthSettings.DaySettings.Style.Font = new System.Drawing.Font(StringResources.GetString(46998), 7f);
            // FromArgb with three arguments gives an opaque color, here gray with every channel at
            // 96. Header text uses the darker 64 and padding days use the lighter 160.
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextColor = System.Drawing.Color.FromArgb(96, 96, 96);
            // The shadow style is None, but a color and an offset are still given, so they are
            // already defined if the style is switched on.
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextShadowColor = Color.Black;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextShadowOffset = 2;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextLeftMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextTopMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextRightMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.TextBottomMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderTopColor = System.Drawing.Color.Silver;
            // Every border width of the day style is 0 while the colors are still Silver. The
            // month-level Style and the range Style instead use width 1 on all four sides.
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderTopWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderLeftColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderLeftWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderBottomColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderBottomWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderRightColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.DaySettings.Style.BorderRightWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.LineColor = System.Drawing.Color.Gray;
            // Day cells get a White FillColor and a null Brush, whereas the month Style pairs a
            // Transparent FillColor with a gradient Brush.
            BlackTheme.instance3.monthSettings.DaySettings.Style.FillColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthSettings.DaySettings.Style.Brush = null;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(46998), 7f);
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextShadowColor = Color.Black;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 2;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
            // Header borders use White on the top and left and Gray on the bottom and right, the
            // same pairing as in the month and range styles. Here the widths are 0, as for the
            // body borders.
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderTopColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderRightColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
            BlackTheme.instance3.monthSettings.DaySettings.Style.HeaderBrush = null;
            BlackTheme.instance3.monthSettings.DaySettings.Style.Image = null;
            // The day and month styles use -2 here, while PaddingDaysStyle uses -1.
            BlackTheme.instance3.monthSettings.DaySettings.Style.ImageIndex = -2;
            BlackTheme.instance3.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
            // ImageTransparency is 255 in all three styles in this file.
            BlackTheme.instance3.monthSettings.DaySettings.Style.ImageTransparency = 255;

            // FromArgb(0, 255, 255, 255) has alpha 0, so TodayColor is fully transparent white.
            // TodayFillColor is the opaque Orange.
            BlackTheme.instance3.monthSettings.DaySettings.TodayColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            BlackTheme.instance3.monthSettings.DaySettings.TodayFillColor = Color.Orange;
            BlackTheme.instance3.monthSettings.DaySpacing = 1;
            // Alpha 100 out of 255 makes this a partly transparent black, about 39 percent opaque.
            // It is stored even though HeaderShadowStyle below is None. The range settings use the
            // same color, offset and style.
            BlackTheme.instance3.monthSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            BlackTheme.instance3.monthSettings.HeaderShadowOffset = 3;
            BlackTheme.instance3.monthSettings.HeaderShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthSettings.HeaderSpacing = 0;
            // HeaderStyle is a flags value, and the bitwise OR turns on both Title and
            // MonthButtons. Further parts are added with another OR.
            BlackTheme.instance3.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
            BlackTheme.instance3.monthSettings.HideTrailingWeeks = State.Disabled;
            // LeadingWeekCount is 0 here and TrailingWeekCount is set to 0 near the end, with
            // HideTrailingWeeks disabled.
            BlackTheme.instance3.monthSettings.LeadingWeekCount = 0;
            BlackTheme.instance3.monthSettings.MainHeaderHeight = 22;
            BlackTheme.instance3.monthSettings.Margin = 1;
            // Only the text color, header text color and image index of PaddingDaysStyle are set.
            // The 160 gray is lighter than the 96 used for ordinary day text.
            BlackTheme.instance3.monthSettings.PaddingDaysStyle.TextColor = System.Drawing.Color.FromArgb(160, 160, 160);
            BlackTheme.instance3.monthSettings.PaddingDaysStyle.HeaderTextColor = System.Drawing.Color.FromArgb(160, 160, 160);
            BlackTheme.instance3.monthSettings.PaddingDaysStyle.ImageIndex = -1;
            BlackTheme.instance3.monthSettings.RotateWeekHeaderTexts = State.Disabled;
            BlackTheme.instance3.monthSettings.ShowDayOfWeek = State.Enabled;
            BlackTheme.instance3.monthSettings.ShowPaddingDays = State.Enabled;
            BlackTheme.instance3.monthSettings.ShowPaddingItems = State.Disabled;
            BlackTheme.instance3.monthSettings.FilterWeekends = State.Disabled;

            // The month-level Style uses 8 point fonts, one point above the 7 point day fonts, and
            // its header font adds Bold.
            BlackTheme.instance3.monthSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(46998), 8f);
            BlackTheme.instance3.monthSettings.Style.TextColor = System.Drawing.Color.FromArgb(96, 96, 96);
            BlackTheme.instance3.monthSettings.Style.TextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthSettings.Style.TextShadowColor = Color.Black;
            BlackTheme.instance3.monthSettings.Style.TextShadowOffset = 2;
            BlackTheme.instance3.monthSettings.Style.TextAlignment = TextAlignment.MiddleCenter;
            BlackTheme.instance3.monthSettings.Style.TextLeftMargin = 0;
            BlackTheme.instance3.monthSettings.Style.TextTopMargin = 0;
            BlackTheme.instance3.monthSettings.Style.TextRightMargin = 0;
            BlackTheme.instance3.monthSettings.Style.TextBottomMargin = 0;
            // Unlike the day style, all four borders here are 1 wide in Silver.
            BlackTheme.instance3.monthSettings.Style.BorderTopColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.Style.BorderTopWidth = 1;
            BlackTheme.instance3.monthSettings.Style.BorderLeftColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.Style.BorderLeftWidth = 1;
            BlackTheme.instance3.monthSettings.Style.BorderBottomColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.Style.BorderBottomWidth = 1;
            BlackTheme.instance3.monthSettings.Style.BorderRightColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthSettings.Style.BorderRightWidth = 1;
            BlackTheme.instance3.monthSettings.Style.LineColor = System.Drawing.Color.Gray;
            // FillColor is Transparent while Brush holds a gradient from white to RGB 230, 230,
            // 240 with an angle argument of 225. The header brush below uses 90.
            BlackTheme.instance3.monthSettings.Style.FillColor = System.Drawing.Color.Transparent;
            BlackTheme.instance3.monthSettings.Style.Brush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(255, 255, 255), System.Drawing.Color.FromArgb(230, 230, 240), 225f);
            BlackTheme.instance3.monthSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(46998), 8f, System.Drawing.FontStyle.Bold);
            BlackTheme.instance3.monthSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            BlackTheme.instance3.monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthSettings.Style.HeaderTextShadowColor = Color.Black;
            BlackTheme.instance3.monthSettings.Style.HeaderTextShadowOffset = 2;
            BlackTheme.instance3.monthSettings.Style.HeaderTextLeftMargin = 0;
            BlackTheme.instance3.monthSettings.Style.HeaderTextTopMargin = 0;
            BlackTheme.instance3.monthSettings.Style.HeaderTextRightMargin = 0;
            BlackTheme.instance3.monthSettings.Style.HeaderTextBottomMargin = 0;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderTopColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderTopWidth = 1;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderLeftWidth = 1;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderBottomWidth = 1;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderRightColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthSettings.Style.HeaderBorderRightWidth = 1;
            BlackTheme.instance3.monthSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
            // The header gradient runs from 240 gray to 192 gray with angle argument 90. The range
            // style constructs a brush with identical arguments as a separate object.
            BlackTheme.instance3.monthSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(240, 240, 240), System.Drawing.Color.FromArgb(192, 192, 192), 90f);
            BlackTheme.instance3.monthSettings.Style.Image = null;
            BlackTheme.instance3.monthSettings.Style.ImageIndex = -2;
            BlackTheme.instance3.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
            BlackTheme.instance3.monthSettings.Style.ImageTransparency = 255;

            // SubHeaderHeight 16 sits beside MainHeaderHeight 22. The range header in the other
            // method is 24.
            BlackTheme.instance3.monthSettings.SubHeaderHeight = 16;
            // TitleFormat and WeekHeaderFormat each come from their own key, separate from the key
            // shared by the three day formats.
            BlackTheme.instance3.monthSettings.TitleFormat = StringResources.GetString(46989);
            BlackTheme.instance3.monthSettings.TrailingWeekCount = 0;
            BlackTheme.instance3.monthSettings.WeekHeaderFormat = StringResources.GetString(47026);
            // WeekHeaderStyle None goes together with WeekNumbersHeaderWidth 0 and
            // RotateWeekHeaderTexts disabled.
            BlackTheme.instance3.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
            BlackTheme.instance3.monthSettings.WeekNumbersHeaderWidth = 0;
        }

        /// <summary>
        /// Fills the multi-month range settings of instance3 in the same way. This is independent
        /// of InitializeSilverMonthSettings, and each call builds a fresh MonthRangeSettings.
        /// </summary>
        private static void InitializeSilverMonthRangeSettings()
        {
            // As with monthSettings, the new object is stored first so every assignment below
            // targets it. Whatever the field held before is dropped.
            BlackTheme.instance3.monthRangeSettings = new MonthRangeSettings(null);

            BlackTheme.instance3.monthRangeSettings.ContentsMargin = 0;
            // HeaderHeight 24 is larger than the single month's MainHeaderHeight of 22.
            // HeaderSpacing here is 1, where the month uses 0.
            BlackTheme.instance3.monthRangeSettings.HeaderHeight = 24;
            BlackTheme.instance3.monthRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            BlackTheme.instance3.monthRangeSettings.HeaderShadowOffset = 3;
            BlackTheme.instance3.monthRangeSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
            BlackTheme.instance3.monthRangeSettings.HeaderSpacing = 1;
            // MonthRangeHeaderStyles is combined with OR in the same way, enabling Title and
            // Buttons.
            BlackTheme.instance3.monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
            BlackTheme.instance3.monthRangeSettings.Margin = 1;
            BlackTheme.instance3.monthRangeSettings.MonthSpacing = 0;
            // MonthsPerRow 2 and VisibleRows 2 give 2 × 2 = 4 slots, which matches NumberOfMonths
            // 4. Changing one of the three without the others breaks that match. ScrollInterval is
            // also 4, equal to NumberOfMonths.
            BlackTheme.instance3.monthRangeSettings.MonthsPerRow = 2;
            BlackTheme.instance3.monthRangeSettings.NumberOfMonths = 4;
            BlackTheme.instance3.monthRangeSettings.ScrollInterval = 4;

            // The range style reads its font family from key 46940, a different key from the 46998
            // used by the month and day styles, so the two faces can differ.
            BlackTheme.instance3.monthRangeSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(46940), 8f);
            BlackTheme.instance3.monthRangeSettings.Style.TextColor = System.Drawing.Color.FromArgb(96, 96, 96);
            BlackTheme.instance3.monthRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthRangeSettings.Style.TextShadowColor = Color.Black;
            BlackTheme.instance3.monthRangeSettings.Style.TextShadowOffset = 2;
            // Text alignment is TopLeft here, as in the day style, not MiddleCenter as in the
            // month style.
            BlackTheme.instance3.monthRangeSettings.Style.TextAlignment = TextAlignment.TopLeft;
            BlackTheme.instance3.monthRangeSettings.Style.TextLeftMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.TextTopMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.TextRightMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.TextBottomMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.BorderTopColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthRangeSettings.Style.BorderTopWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.BorderLeftColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthRangeSettings.Style.BorderLeftWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.BorderBottomColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthRangeSettings.Style.BorderBottomWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.BorderRightColor = System.Drawing.Color.Silver;
            BlackTheme.instance3.monthRangeSettings.Style.BorderRightWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.LineColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthRangeSettings.Style.FillColor = System.Drawing.Color.White;
            // Brush is a solid 230 gray rather than a gradient. It is set alongside a White
            // FillColor, the same FillColor the day style uses.
            BlackTheme.instance3.monthRangeSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(230, 230, 230));
            // The header font is 9 point Bold, one point larger than the month header font.
            BlackTheme.instance3.monthRangeSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(46940), 9f, System.Drawing.FontStyle.Bold);
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextShadowColor = Color.Black;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextShadowOffset = 2;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextTopMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextRightMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderTopColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.White;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderBottomWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderRightColor = System.Drawing.Color.Gray;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
            BlackTheme.instance3.monthRangeSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(240, 240, 240), System.Drawing.Color.FromArgb(192, 192, 192), 90f);
            BlackTheme.instance3.monthRangeSettings.Style.Image = null;
            BlackTheme.instance3.monthRangeSettings.Style.ImageIndex = -2;
            BlackTheme.instance3.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
            BlackTheme.instance3.monthRangeSettings.Style.ImageTransparency = 255;

            // TitleFormat and TitleSeparator come from two separate resource keys.
            BlackTheme.instance3.monthRangeSettings.TitleFormat = StringResources.GetString(46916);
            BlackTheme.instance3.monthRangeSettings.TitleSeparator = StringResources.GetString(46921);
            // VisibleRows 2 completes the 2 × 2 arrangement of four months.
            BlackTheme.instance3.monthRangeSettings.VisibleRows = 2;
        }
    }
