/*
 * Builds and exposes the ready-made themes of a scheduling control suite. InitializeVistaTheme
 * creates the object held in instance4 and then calls a fixed series of section initializers on
 * it. One of them, InitializeVistaWeekRangeSettings, fills a new WeekRangeSettings with fonts,
 * colors, borders, brushes, header sizes, layout counts and resource-based format strings.
 * InitializeLightTheme puts a new CustomTheme in defaultsBuilder. Static properties hand out the
 * stored theme objects, and instance overrides return this theme's own settings fields.
 */
using System.Drawing;
using System.Drawing.Design;
using IxvoTran.Scheduling.WinForms;

sealed partial class BlackTheme : Theme
{
    /// <summary>
    /// Sets the look of the week-range view on the theme in instance4, which the WeekRangeSettings
    /// property below returns. The day cells are set up first (DaySettings.Style, then DaySettings
    /// layout and formats), then the outer range style, then range-wide layout.
    /// </summary>
    static void InitializeVistaWeekRangeSettings()
    {
        // This replaces any earlier week-range settings on instance4 with a fresh object, so every
        // property below starts from the constructor's defaults. It reads instance4, so it must
        // run after InitializeVistaTheme has assigned it.
        instance4.weekRangeConfig = new WeekRangeSettings(null);
        // Every font in this method uses the family name from string resource 42492 at size 8. The
        // Font(string, float) constructor measures that size in points.
        instance4.weekRangeConfig.DaySettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42492), 8f);
        instance4.weekRangeConfig.DaySettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
        instance4.weekRangeConfig.DaySettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(0, 0, 0);
        instance4.weekRangeConfig.DaySettings.Style.TextShadowOffset = 1;
        instance4.weekRangeConfig.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance4.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
        // FromArgb with four arguments takes alpha first, so alpha 0 makes these borders fully
        // transparent, and their width is also 0. Three-argument FromArgb calls, such as the white
        // text above, are fully opaque.
        instance4.weekRangeConfig.DaySettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.BorderTopWidth = 0;
        instance4.weekRangeConfig.DaySettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 0;
        instance4.weekRangeConfig.DaySettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 0;
        instance4.weekRangeConfig.DaySettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.BorderRightWidth = 0;
        instance4.weekRangeConfig.DaySettings.Style.LineColor = System.Drawing.Color.FromArgb(0, 0, 0);
        // With Brush set to null here, only the plain FillColor of opaque white is given for the
        // day body.
        instance4.weekRangeConfig.DaySettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.Brush = null;
        instance4.weekRangeConfig.DaySettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42492), 8f);
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(0, 0, 0);
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextShadowOffset = 1;
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
        // Of the four header borders, only the bottom one is drawn: it is 1 wide in opaque RGB
        // (89, 95, 103). The other three stay transparent with width 0.
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(89, 95, 103);
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 1;
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        instance4.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
        // Header text sits at the right and vertically centred, while the body text above is
        // TopLeft.
        instance4.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleRight;
        // The header brush is rebuilt from a serialized string resource. The cast throws
        // InvalidCastException if the deserialized object is not a IxvoTran Brush.
        instance4.weekRangeConfig.DaySettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(42470));
        instance4.weekRangeConfig.DaySettings.Style.Image = null;
        // Image is null, and an index of -1 lies below the zero-based range of any list index.
        instance4.weekRangeConfig.DaySettings.Style.ImageIndex = -1;
        instance4.weekRangeConfig.DaySettings.Style.ImageTransparency = 255;
        instance4.weekRangeConfig.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // The day cells get no margin here, while the whole range gets a Margin of 1 near the end
        // of this method.
        instance4.weekRangeConfig.DaySettings.Margin = 0;
        instance4.weekRangeConfig.DaySettings.HeaderPosition = IxvoTran.Scheduling.WinForms.Position.Top;
        // The day header strip is placed at the top and is 20 high.
        instance4.weekRangeConfig.DaySettings.HeaderSize = 20;
        instance4.weekRangeConfig.DaySettings.ShowToday = IxvoTran.Scheduling.WinForms.State.Enabled;
        // The today marker and its fill both use the same opaque orange, RGB (255, 140, 0).
        instance4.weekRangeConfig.DaySettings.TodayColor = System.Drawing.Color.FromArgb(255, 140, 0);
        instance4.weekRangeConfig.DaySettings.TodayFillColor = System.Drawing.Color.FromArgb(255, 140, 0);
        // The general format and the first-day-of-year format both read string resource 42320, so
        // those two days are labelled the same way. Only the first day of a month uses a different
        // resource (42333).
        instance4.weekRangeConfig.DaySettings.GeneralFormat = StringResources.GetString(42320);
        instance4.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(42333);
        instance4.weekRangeConfig.DaySettings.FirstDayOfYearFormat = StringResources.GetString(42320);
        instance4.weekRangeConfig.DaySettings.RotateHeader = IxvoTran.Scheduling.WinForms.State.Disabled;
        // From here the outer Style of the week range is set. Its body text is centred
        // (MiddleCenter), unlike the TopLeft of the day cells.
        instance4.weekRangeConfig.Style.Font = new System.Drawing.Font(StringResources.GetString(42492), 8f);
        instance4.weekRangeConfig.Style.TextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        instance4.weekRangeConfig.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
        instance4.weekRangeConfig.Style.TextShadowColor = System.Drawing.Color.FromArgb(0, 0, 0);
        instance4.weekRangeConfig.Style.TextShadowOffset = 1;
        instance4.weekRangeConfig.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        instance4.weekRangeConfig.Style.TextLeftMargin = 0;
        instance4.weekRangeConfig.Style.TextTopMargin = 0;
        instance4.weekRangeConfig.Style.TextRightMargin = 0;
        instance4.weekRangeConfig.Style.TextBottomMargin = 0;
        // The body borders get the colour RGB (39, 44, 63) but width 0. The header borders further
        // down use the same colour at width 1 on all four sides.
        instance4.weekRangeConfig.Style.BorderTopColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.BorderTopWidth = 0;
        instance4.weekRangeConfig.Style.BorderLeftColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.BorderLeftWidth = 0;
        instance4.weekRangeConfig.Style.BorderBottomColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.BorderBottomWidth = 0;
        instance4.weekRangeConfig.Style.BorderRightColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.BorderRightWidth = 0;
        instance4.weekRangeConfig.Style.LineColor = System.Drawing.Color.FromArgb(0, 0, 0);
        // Both a grey FillColor of RGB (94, 94, 94) and a brush rebuilt from resource 42310 are
        // set for the outer style. The brush cast works the same way as for the day header brush
        // above.
        instance4.weekRangeConfig.Style.FillColor = System.Drawing.Color.FromArgb(94, 94, 94);
        instance4.weekRangeConfig.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(42310));
        // This is the only font in the method with FontStyle.Bold; every other one uses the
        // regular style.
        instance4.weekRangeConfig.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42492), 8f, System.Drawing.FontStyle.Bold);
        instance4.weekRangeConfig.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        instance4.weekRangeConfig.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
        instance4.weekRangeConfig.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(0, 0, 0);
        instance4.weekRangeConfig.Style.HeaderTextShadowOffset = 1;
        instance4.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
        instance4.weekRangeConfig.Style.HeaderTextTopMargin = 0;
        instance4.weekRangeConfig.Style.HeaderTextRightMargin = 0;
        instance4.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
        instance4.weekRangeConfig.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.HeaderBorderTopWidth = 1;
        instance4.weekRangeConfig.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.HeaderBorderLeftWidth = 1;
        instance4.weekRangeConfig.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.HeaderBorderBottomWidth = 1;
        instance4.weekRangeConfig.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(39, 44, 63);
        instance4.weekRangeConfig.Style.HeaderBorderRightWidth = 1;
        instance4.weekRangeConfig.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        // The outer header brush is rebuilt from resource 42255 through the same
        // Deserialize-and-cast path.
        instance4.weekRangeConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(42255));
        instance4.weekRangeConfig.Style.Image = null;
        instance4.weekRangeConfig.Style.ImageIndex = -1;
        instance4.weekRangeConfig.Style.ImageTransparency = 255;
        instance4.weekRangeConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // Title and Reference are combined with a bitwise OR, so both header styles are selected
        // at once.
        instance4.weekRangeConfig.HeaderStyle = IxvoTran.Scheduling.WinForms.WeekRangeHeaderStyle.Title | IxvoTran.Scheduling.WinForms.WeekRangeHeaderStyle.Reference;
        instance4.weekRangeConfig.ShowDayOfWeek = IxvoTran.Scheduling.WinForms.State.Enabled;
        // Both month brushes are null, so no brush is given for odd or even months.
        instance4.weekRangeConfig.OddMonthsBrush = null;
        instance4.weekRangeConfig.EvenMonthsBrush = null;
        // Of the three header heights, only the time-period header gets a nonzero value (32). The
        // reference and day-names headers are set to 0.
        instance4.weekRangeConfig.TimePeriodHeaderHeight = 32;
        instance4.weekRangeConfig.ReferenceHeaderHeight = 0;
        instance4.weekRangeConfig.DayNamesHeaderHeight = 0;
        // The view shows 5 visible rows and, as set at the end of this method, 1 visible column,
        // with ViewStyle WeekPerRow.
        instance4.weekRangeConfig.VisibleRows = 5;
        // Weekend grouping is enabled. GroupWeekendsTitleSeparator below reads its own resource
        // (42220), apart from the plain TitleSeparator (42208).
        instance4.weekRangeConfig.GroupWeekends = IxvoTran.Scheduling.WinForms.State.Enabled;
        instance4.weekRangeConfig.ViewStyle = IxvoTran.Scheduling.WinForms.WeekRangeViewStyle.WeekPerRow;
        instance4.weekRangeConfig.Margin = 1;
        instance4.weekRangeConfig.DayDistance = 1;
        // The title format and both separators come from string resources. Only their resource
        // numbers are fixed here.
        instance4.weekRangeConfig.TitleFormat = StringResources.GetString(42215);
        instance4.weekRangeConfig.TitleSeparator = StringResources.GetString(42208);
        instance4.weekRangeConfig.GroupWeekendsTitleSeparator = StringResources.GetString(42220);
        // Day names are shown (ShowDayOfWeek above) in the Abbreviated format.
        instance4.weekRangeConfig.DayOfWeekFormat = IxvoTran.Scheduling.WinForms.DayOfWeekFormat.Abbreviated;
        instance4.weekRangeConfig.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
        // The header shadow is black with alpha 100 of 255, so it is partly transparent. Its
        // offset of 2 is larger than the offset of 1 used by every text shadow in this method.
        instance4.weekRangeConfig.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
        instance4.weekRangeConfig.HeaderShadowOffset = 2;
        // This is the last assignment in the method. Nothing after it reads weekRangeConfig here,
        // so settings can be reordered freely within the method, as long as each one comes after
        // the new WeekRangeSettings is created.
        instance4.weekRangeConfig.VisibleColumns = 1;
    }

    /// <summary>
    /// Builds the theme returned by Vista in nine initializer calls. They run in this order: month,
    /// month range, list view, week range, timetable, resource view, items, styles, and control
    /// style last.
    /// </summary>
    static void InitializeVistaTheme()
    {
        // This must stay first; each Initialize call below dereferences instance4.
        instance4 = new BlackTheme();
        // Every call here is static and fills one part of the same instance4 object.
        InitializeVistaMonthSettings();
        InitializeVistaMonthRangeSettings();
        InitializeVistaListViewSettings();
        InitializeVistaWeekRangeSettings();
        InitializeVistaTimetableSettings();
        InitializeVistaResourceViewSettings();
        InitializeVistaItemSettings();
        InitializeVistaStyles();
        InitializeVistaControlStyle();
    }

    /// <summary>
    /// Sets the object behind the Light property. Each call makes a new CustomTheme, so a reference
    /// taken earlier keeps pointing at the old object.
    /// </summary>
    static void InitializeLightTheme()
    {
        defaultsBuilder = new CustomTheme();
    }

    #region Properties

    /// <summary>
    /// The standard theme.
    /// </summary>
    public static Theme Standard
    {
        // Standard returns the Instance member rather than one of the numbered fields.
        get { return Instance; }
    }

    /// <summary>
    /// The Windows 2003 theme.
    /// </summary>
    public static Theme Windows2003
    {
        // Windows2003 returns the field named instance.
        get { return instance; }
    }

    /// <summary>
    /// The black theme.
    /// </summary>
    public static Theme Black
    {
        // Black is served from instance5, not from instance4, which Vista returns.
        get { return instance5; }
    }

    /// <summary>
    /// The dark theme.
    /// </summary>
    public static Theme Dark
    {
        // Dark returns instance6.
        get { return instance6; }
    }

    /// <summary>
    /// The Lila theme.
    /// </summary>
    public static Theme Lila
    {
        // Lila and Silver return instance2 and instance3.
        get { return instance2; }
    }

    /// <summary>
    /// The Silver theme.
    /// </summary>
    public static Theme Silver
    {
        get { return instance3; }
    }

    /// <summary>
    /// The Vista theme.
    /// </summary>
    public static Theme Vista
    {
        // This returns the object that InitializeVistaTheme fills in.
        get { return instance4; }
    }

    /// <summary>
    /// Gets the Light theme.
    /// </summary>
    public static Theme Light
    {
        // This returns whatever InitializeLightTheme last stored in defaultsBuilder, typed here as
        // Theme.
        get { return defaultsBuilder; }
    }


    /// <summary>
    /// The month settings of the theme.
    /// </summary>
    public override MonthSettings MonthSettings
    {
        // Each instance override from here on returns a field of this theme object, not a copy
        // built on each call.
        get { return monthSettings; }
    }

    /// <summary>
    /// The month range settings of the theme.
    /// </summary>
    public override MonthRangeSettings MonthRangeSettings
    {
        get { return monthRangeSettings; }
    }

    /// <summary>
    /// The list view settings of the theme.
    /// </summary>
    public override ListViewSettings ListViewSettings
    {
        get { return listViewConfig; }
    }

    /// <summary>
    /// The week range settings of the theme.
    /// </summary>
    public override WeekRangeSettings WeekRangeSettings
    {
        // For the Vista theme, this is the object that InitializeVistaWeekRangeSettings creates
        // and fills.
        get { return weekRangeConfig; }
    }

    /// <summary>
    /// The timetable settings of the theme.
    /// </summary>
    public override TimetableSettings TimetableSettings
    {
        get { return timetableSettings; }
    }

    /// <summary>
    /// The resource view settings of the theme.
    /// </summary>
    public override ResourceViewSettings ResourceViewSettings
    {
        get { return resourceViewSettings; }
    }

    /// <summary>
    /// The item settings of the theme.
    /// </summary>
    public override ItemSettings ItemSettings
    {
        get { return itemSettings; }
    }

    /// <summary>
    /// Selection style of the theme.
    /// </summary>
    public override SelectionStyle SelectionStyle
    {
        get { return selectionStyle; }
    }

    /// <summary>
    /// Selection enabled of the theme.
    /// </summary>
    public override State SelectionEnabled
    {
        // SelectionEnabled is backed by the field itemsVisibleState.
        get { return itemsVisibleState; }
    }

    /// <summary>
    /// Selection selected style of the theme.
    /// </summary>
    public override IxvoTran.Scheduling.Style SelectionSelectedElementsStyle
    {
        // The style for selected elements is the field defaultStyle.
        get { return defaultStyle; }
    }

    /// <summary>
    /// Selection multiple selection of the theme.
    /// </summary>
    public override State SelectionAllowMultiple
    {
        // Multiple selection reads secondaryState, and SelectionContinuous below reads
        // tertiaryState.
        get { return secondaryState; }
    }

    /// <summary>
    /// Selection continuous selection of the theme.
    /// </summary>
    public override State SelectionContinuous
    {
        get { return tertiaryState; }
    }

    /// <summary>
    /// Calendar appearance settings.
    /// </summary>
    public override ControlAppearance ControlAppearance
    {
        // The appearance and control style are returned from controlAppearance and controlStyle on
        // this object.
        get { return controlAppearance; }
    }

    /// <summary>
    /// Calendar control style.
    /// </summary>
    public override ControlStyle ControlStyle
    {
        get { return controlStyle; }
    }

    #endregion
}
