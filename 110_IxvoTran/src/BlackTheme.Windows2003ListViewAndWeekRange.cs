  /*
   * Fills two of the theme's view configurations on the shared static instance: one method builds
   * the list view settings and the other builds the week range settings. Each method creates a
   * fresh settings object and stores it on instance first. It then changes that object through a
   * local alias, so every later assignment lands on the stored object. Nested objects are reached
   * through the settings and filled property by property, with fonts and format strings taken from
   * StringResources by numeric key. The two methods write separate fields and read nothing from
   * each other, but both dereference instance, which must be non-null before either runs.
   */
  using System.Drawing;
  using System.Drawing.Design;
  using System.Text;
  using IxvoTran.Drawing;
  using IxvoTran.Scheduling;
  using IxvoTran.Scheduling.WinForms;
  using IxvoTran.UI;
  using SolidBrush = IxvoTran.Drawing.SolidBrush;
    /// <summary>
    /// Provides access to the settings of the black theme.
    /// </summary>
    internal sealed partial class BlackTheme : Theme
	{
        /// <summary>
        /// Initializes the list view settings of the theme.
        /// </summary>
        static void InitializeWindows2003ListViewSettings()
        {
            // A new ListViewSettings replaces whatever this field held, so calling the method
            // again discards any changes made to the earlier object; the constructor receives null
            // here, as in the week range method below.
            instance.listViewConfig = new ListViewSettings(null);
            // The local holds the same reference as the field, so every assignment below changes
            // the object stored on the instance rather than a copy.
            var settings = instance.listViewConfig;
            settings.ContentsMargin = 1;

            // CellSettings is read from the freshly built object and used without a null check, so
            // construction must already have created it; the same holds for Style,
            // GroupHeaderStyle and the main Style further down.
            var cell = settings.CellSettings;
            // Key 35805 serves both the first-day-of-year format and the general format, so the
            // two show the same text unless one of the keys is changed.
            cell.FirstDayOfMonthFormat = StringResources.GetString(35797);
            cell.FirstDayOfYearFormat = StringResources.GetString(35805);
            cell.GeneralFormat = StringResources.GetString(35805);

            // The cell header sits on the left here, whereas the week range day header below is
            // placed at the top.
            cell.HeaderPosition = Position.Left;
            cell.HeaderSize = 20;
            cell.Margin = 0;
            cell.RotateHeader = State.Disabled;
            cell.ShowToday = State.Enabled;

            var cellStyle = cell.Style;
            // Every list view font in this method takes its family name from key 35802 at 8
            // points, and each call creates its own Font object, so resizing this one affects only
            // cell text.
            cellStyle.Font = new Font(StringResources.GetString(35802), 8f);
            cellStyle.TextColor = Color.Gray;
            cellStyle.TextShadowStyle = ShadowStyle.None;
            cellStyle.TextShadowColor = Color.Black;
            cellStyle.TextShadowOffset = 2;
            cellStyle.TextAlignment = TextAlignment.TopLeft;
            cellStyle.TextLeftMargin = 0;
            cellStyle.TextTopMargin = 0;
            cellStyle.TextRightMargin = 0;
            cellStyle.TextBottomMargin = 0;

            // The four cell borders and the line color share the RGB value (200, 200, 240); the
            // three-argument FromArgb sets alpha to 255, so all of them are fully opaque.
            cellStyle.BorderTopColor = Color.FromArgb(200, 200, 240);
            cellStyle.BorderTopWidth = 1;
            cellStyle.BorderLeftColor = Color.FromArgb(200, 200, 240);
            cellStyle.BorderLeftWidth = 1;
            cellStyle.BorderBottomColor = Color.FromArgb(200, 200, 240);
            cellStyle.BorderBottomWidth = 1;
            cellStyle.BorderRightColor = Color.FromArgb(200, 200, 240);
            cellStyle.BorderRightWidth = 1;
            cellStyle.LineColor = Color.FromArgb(200, 200, 240);

            // The fill is plain white and Brush is null, so this cell style carries no brush
            // object, unlike the group and main styles below.
            cellStyle.FillColor = Color.White;
            cellStyle.Brush = null;

            cellStyle.HeaderFont = new Font(StringResources.GetString(35802), 8f);
            cellStyle.HeaderTextColor = Color.DarkSlateBlue;
            cellStyle.HeaderTextShadowStyle = ShadowStyle.None;
            cellStyle.HeaderTextShadowColor = Color.Black;
            cellStyle.HeaderTextShadowOffset = 2;
            cellStyle.HeaderTextLeftMargin = 0;
            cellStyle.HeaderTextTopMargin = 0;
            cellStyle.HeaderTextRightMargin = 0;
            cellStyle.HeaderTextBottomMargin = 0;
            // The header border colors repeat the cell border color, but every header border width
            // is set to 0, unlike the width of 1 on the cell borders above.
            cellStyle.HeaderBorderTopColor = Color.FromArgb(200, 200, 240);
            cellStyle.HeaderBorderTopWidth = 0;
            cellStyle.HeaderBorderLeftColor = Color.FromArgb(200, 200, 240);
            cellStyle.HeaderBorderLeftWidth = 0;
            cellStyle.HeaderBorderBottomColor = Color.FromArgb(200, 200, 240);
            cellStyle.HeaderBorderBottomWidth = 0;
            cellStyle.HeaderBorderRightColor = Color.FromArgb(200, 200, 240);
            cellStyle.HeaderBorderRightWidth = 0;
            cellStyle.HeaderTextAlignment = TextAlignment.TopCenter;

            // The end color has alpha 0, so the gradient runs from opaque (230, 230, 250) to fully
            // transparent (220, 220, 240); the last argument is 0f here, while the other gradients
            // in this document pass 90f.
            cellStyle.HeaderBrush =
                new LinearGradientBrush(
                Color.FromArgb(230, 230, 250),
                Color.FromArgb(0, 220, 220, 240), 0f);

            cellStyle.Image = null;
            // A null Image, ImageIndex -2, Center alignment and ImageTransparency 255 recur
            // unchanged in all five style blocks of both methods.
            cellStyle.ImageIndex = -2;
            cellStyle.ImageAlignment = ImageAlignment.Center;
            cellStyle.ImageTransparency = 255;

            // TodayColor has alpha 0, which makes it fully transparent white, while TodayFillColor
            // is an opaque orange.
            cell.TodayColor = Color.FromArgb(0, 255, 255, 255);
            cell.TodayFillColor = Color.Orange;

            settings.CellUnits = TimeUnit.Day;
            settings.CellSpacing = 2;
            settings.EnableMilestoneMode = State.Disabled;
            settings.FilterWeekends = State.Disabled;
            settings.EnableSnapping = State.Disabled;
            settings.EnableVirtualItemSpace = State.Disabled;
            // SolidBrush resolves to the IxvoTran.Drawing type through the using alias at the top;
            // EvenWeeksBrush gets a solid brush while OddWeeksBrush is set to null further down.
            settings.EvenWeeksBrush = new SolidBrush(Color.FromArgb(210, 210, 240));
            settings.FreeDrag = State.Disabled;
            // GroupHeaderSize is 0 and ShowGroupHeader is disabled below, yet the group header
            // style is still filled in full.
            settings.GroupHeaderSize = 0;

            // groupStyle and the main style further down receive the same values line for line,
            // but they are distinct objects with separately created fonts and brushes, so editing
            // one leaves the other unchanged.
            var groupStyle = settings.GroupHeaderStyle;
            groupStyle.Font = new Font(StringResources.GetString(35802), 8f);
            groupStyle.TextColor = Color.DarkSlateBlue;
            groupStyle.TextShadowStyle = ShadowStyle.None;
            groupStyle.TextShadowColor = Color.Black;
            groupStyle.TextShadowOffset = 2;
            groupStyle.TextAlignment = TextAlignment.TopLeft;
            groupStyle.TextLeftMargin = 0;
            groupStyle.TextTopMargin = 0;
            groupStyle.TextRightMargin = 0;
            groupStyle.TextBottomMargin = 0;

            groupStyle.BorderTopColor = Color.LightSteelBlue;
            groupStyle.BorderTopWidth = 1;
            groupStyle.BorderLeftColor = Color.LightSteelBlue;
            groupStyle.BorderLeftWidth = 1;
            groupStyle.BorderBottomColor = Color.LightSteelBlue;
            groupStyle.BorderBottomWidth = 1;
            groupStyle.BorderRightColor = Color.LightSteelBlue;
            groupStyle.BorderRightWidth = 1;
            groupStyle.LineColor = Color.LightSteelBlue;

            groupStyle.FillColor = Color.White;
            groupStyle.Brush = new SolidBrush(Color.FromArgb(220, 220, 240));

            // The header font is the bold form of the same resource family at the same 8 point
            // size used for the body text.
            groupStyle.HeaderFont = new Font(StringResources.GetString(35802), 8f, FontStyle.Bold);
            groupStyle.HeaderTextColor = Color.DarkSlateBlue;
            groupStyle.HeaderTextShadowStyle = ShadowStyle.None;
            groupStyle.HeaderTextShadowColor = Color.Black;
            groupStyle.HeaderTextShadowOffset = 2;
            groupStyle.HeaderTextLeftMargin = 0;
            groupStyle.HeaderTextTopMargin = 0;
            groupStyle.HeaderTextRightMargin = 0;
            groupStyle.HeaderTextBottomMargin = 0;
            groupStyle.HeaderBorderTopColor = Color.LightSteelBlue;
            groupStyle.HeaderBorderTopWidth = 1;
            groupStyle.HeaderBorderLeftColor = Color.LightSteelBlue;
            groupStyle.HeaderBorderLeftWidth = 1;
            groupStyle.HeaderBorderBottomColor = Color.LightSteelBlue;
            groupStyle.HeaderBorderBottomWidth = 1;
            groupStyle.HeaderBorderRightColor = Color.LightSteelBlue;
            groupStyle.HeaderBorderRightWidth = 1;
            groupStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;

            // Both gradient colors here are opaque, unlike the cell header gradient above, which
            // ends at alpha 0.
            groupStyle.HeaderBrush =
                new LinearGradientBrush(
                Color.FromArgb(220, 220, 240),
                Color.FromArgb(160, 170, 220), 90f);

            groupStyle.Image = null;
            groupStyle.ImageIndex = -2;
            groupStyle.ImageAlignment = ImageAlignment.Center;
            groupStyle.ImageTransparency = 255;

            // An alpha of 100 out of 255 makes this shadow black about 39 percent opaque; the
            // shadow style is set to None two lines later, with an offset of 3.
            settings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
            settings.HeaderShadowOffset = 3;
            settings.HeaderShadowStyle = ShadowStyle.None;
            // HeaderSize is 80, while the main header, footer and subheader sizes are each 24.
            settings.HeaderSize = 80;
            settings.MainHeaderSize = 24;
            settings.FooterSize = 24;
            settings.SubHeaderSize = 24;
            settings.SubHeaderDivisions = 7;
            // The bitwise OR combines two flags so that both Title and SubheaderPerCell apply;
            // another header style would be added by OR-ing in one more member.
            settings.HeaderStyle =
                ListViewHeaderStyles.Title |
                ListViewHeaderStyles.SubheaderPerCell;
            // NumberOfCells of 14 is twice the count of 7 given to SubHeaderDivisions above and to
            // VisibleCells at the end of this method.
            settings.NumberOfCells = 14;
            settings.OddWeeksBrush = null;
            settings.Orientation = Orientation.Vertical;
            settings.RotateHeaderTexts = State.Enabled;
            settings.RotateGroupHeaderTexts = State.Enabled;
            // SnapUnit is set to seconds even though EnableSnapping is disabled earlier in this
            // method.
            settings.SnapUnit = TimeUnit.Second;
            settings.ScrollStep = 1;
            settings.ShowGroupHeader = State.Disabled;
            settings.ShowNavigationButtons = State.Disabled;

            // The main style duplicates the group header style value for value: LightSteelBlue
            // borders of width 1, a (220, 220, 240) solid brush, bold header font and the same
            // 90-degree gradient.
            var style = settings.Style;
            style.Font = new Font(StringResources.GetString(35802), 8f);
            style.TextColor = Color.DarkSlateBlue;
            style.TextShadowStyle = ShadowStyle.None;
            style.TextShadowColor = Color.Black;
            style.TextShadowOffset = 2;
            style.TextAlignment = TextAlignment.TopLeft;
            style.TextLeftMargin = 0;
            style.TextTopMargin = 0;
            style.TextRightMargin = 0;
            style.TextBottomMargin = 0;
            style.BorderTopColor = Color.LightSteelBlue;
            style.BorderTopWidth = 1;
            style.BorderLeftColor = Color.LightSteelBlue;
            style.BorderLeftWidth = 1;
            style.BorderBottomColor = Color.LightSteelBlue;
            style.BorderBottomWidth = 1;
            style.BorderRightColor = Color.LightSteelBlue;
            style.BorderRightWidth = 1;

            style.LineColor = Color.LightSteelBlue;

            style.FillColor = Color.White;
            style.Brush = new SolidBrush(Color.FromArgb(220, 220, 240));

            style.HeaderFont = new Font(StringResources.GetString(35802), 8f, FontStyle.Bold);
            style.HeaderTextColor = Color.DarkSlateBlue;
            style.HeaderTextShadowStyle = ShadowStyle.None;
            style.HeaderTextShadowColor = Color.Black;
            style.HeaderTextShadowOffset = 2;
            style.HeaderTextLeftMargin = 0;
            style.HeaderTextTopMargin = 0;
            style.HeaderTextRightMargin = 0;
            style.HeaderTextBottomMargin = 0;
            style.HeaderBorderTopColor = Color.LightSteelBlue;
            style.HeaderBorderTopWidth = 1;
            style.HeaderBorderLeftColor = Color.LightSteelBlue;
            style.HeaderBorderLeftWidth = 1;
            style.HeaderBorderBottomColor = Color.LightSteelBlue;
            style.HeaderBorderBottomWidth = 1;
            style.HeaderBorderRightColor = Color.LightSteelBlue;
            style.HeaderBorderRightWidth = 1;
            style.HeaderTextAlignment = TextAlignment.MiddleCenter;

            style.HeaderBrush =
                new LinearGradientBrush(
                Color.FromArgb(220, 220, 240),
                Color.FromArgb(160, 170, 220), 90f);

            style.Image = null;
            style.ImageIndex = -2;
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageTransparency = 255;

            settings.TotalLaneCount = 0;
            // Title, subtitle and main header formats come from three different resource keys,
            // while FooterFormat is the only format here assigned a literal instead of a resource
            // string.
            settings.TitleFormat = StringResources.GetString(35779);
            settings.SubTitleFormat = StringResources.GetString(35831);
            settings.MainHeaderFormat = StringResources.GetString(35827);
            settings.FooterFormat = "";
            // One visible column with 7 visible cells ends the list view configuration.
            settings.VisibleColumns = 1;
            settings.VisibleCells = 7;
        }

        /// <summary>
        /// Initializes the week range settings of the theme.
        /// </summary>
        static void InitializeWindows2003WeekRangeSettings()
        {
            // As in the list view method, a new WeekRangeSettings replaces the previous object on
            // the instance, so any earlier changes to it are dropped.
            instance.weekRangeConfig = new WeekRangeSettings(null);
            var settings = instance.weekRangeConfig;
            settings.DayDistance = 0;
            settings.DayNamesHeaderHeight = 24;
            settings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;

            var day = settings.DaySettings;
            // Key 35812 serves both the first-day-of-year and the general format, while
            // first-day-of-month uses its own key 35835.
            day.FirstDayOfMonthFormat = StringResources.GetString(35835);
            day.FirstDayOfYearFormat = StringResources.GetString(35812);
            day.GeneralFormat = StringResources.GetString(35812);
            day.HeaderPosition = Position.Top;
            day.HeaderSize = 20;
            day.Margin = 0;
            day.RotateHeader = State.Disabled;
            day.ShowToday = State.Enabled;

            var dayStyle = day.Style;
            // Week range fonts take their family from key 35809 rather than the list view's 35802,
            // so the two views can use different families even at the same 8 point size.
            dayStyle.Font = new Font(StringResources.GetString(35809), 8f);
            dayStyle.TextColor = Color.Gray;
            dayStyle.TextShadowStyle = ShadowStyle.None;
            dayStyle.TextShadowColor = Color.Black;
            dayStyle.TextShadowOffset = 2;
            dayStyle.TextAlignment = TextAlignment.TopLeft;
            dayStyle.TextLeftMargin = 0;
            dayStyle.TextTopMargin = 0;
            dayStyle.TextRightMargin = 0;
            dayStyle.TextBottomMargin = 0;

            // The day borders reuse the (200, 200, 240) color and width of 1 from the list view
            // cell style.
            dayStyle.BorderTopColor = Color.FromArgb(200, 200, 240);
            dayStyle.BorderTopWidth = 1;
            dayStyle.BorderLeftColor = Color.FromArgb(200, 200, 240);
            dayStyle.BorderLeftWidth = 1;
            dayStyle.BorderBottomColor = Color.FromArgb(200, 200, 240);
            dayStyle.BorderBottomWidth = 1;
            dayStyle.BorderRightColor = Color.FromArgb(200, 200, 240);
            dayStyle.BorderRightWidth = 1;
            dayStyle.LineColor = Color.FromArgb(200, 200, 240);

            dayStyle.FillColor = Color.White;
            // Both Brush and, further down, HeaderBrush are null for the day style, so unlike the
            // list view cell it has no header gradient.
            dayStyle.Brush = null;

            dayStyle.HeaderFont = new Font(StringResources.GetString(35809), 8f);
            dayStyle.HeaderTextColor = Color.DarkSlateBlue;
            dayStyle.HeaderTextShadowStyle = ShadowStyle.None;
            dayStyle.HeaderTextShadowColor = Color.Black;
            dayStyle.HeaderTextShadowOffset = 2;
            dayStyle.HeaderTextLeftMargin = 0;
            dayStyle.HeaderTextTopMargin = 0;
            dayStyle.HeaderTextRightMargin = 0;
            dayStyle.HeaderTextBottomMargin = 0;
            dayStyle.HeaderBorderTopColor = Color.FromArgb(200, 200, 240);
            dayStyle.HeaderBorderTopWidth = 0;
            dayStyle.HeaderBorderLeftColor = Color.FromArgb(200, 200, 240);
            dayStyle.HeaderBorderLeftWidth = 0;
            dayStyle.HeaderBorderBottomColor = Color.FromArgb(200, 200, 240);
            dayStyle.HeaderBorderBottomWidth = 0;
            dayStyle.HeaderBorderRightColor = Color.FromArgb(200, 200, 240);
            dayStyle.HeaderBorderRightWidth = 0;
            // Day header text is aligned to the top right, while the list view cell header uses
            // TopCenter.
            dayStyle.HeaderTextAlignment = TextAlignment.TopRight;

            dayStyle.HeaderBrush = null;

            dayStyle.Image = null;
            dayStyle.ImageIndex = -2;
            dayStyle.ImageAlignment = ImageAlignment.Center;
            dayStyle.ImageTransparency = 255;

            // The today colors match the list view cell: fully transparent white plus an opaque
            // orange fill.
            day.TodayColor = Color.FromArgb(0, 255, 255, 255);
            day.TodayFillColor = Color.Orange;

            // Only even months get a brush; OddMonthsBrush is set to null a few lines below.
            settings.EvenMonthsBrush = new SolidBrush(Color.FromArgb(210, 210, 240));
            settings.GroupWeekends = State.Enabled;
            // The weekend-group separator comes from key 35818, which differs from the
            // TitleSeparator key used near the end.
            settings.GroupWeekendsTitleSeparator = StringResources.GetString(35818);
            settings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
            settings.HeaderShadowOffset = 3;
            settings.HeaderShadowStyle = ShadowStyle.None;
            // HeaderStyle is None, even though header shadow color, offset and style are set just
            // above.
            settings.HeaderStyle = WeekRangeHeaderStyle.None;
            settings.Margin = 0;
            settings.OddMonthsBrush = null;
            settings.ReferenceHeaderHeight = 0;
            settings.ShowDayOfWeek = State.Enabled;

            var style = settings.Style;
            // Week range body text is bold and centered, while the list view main style uses
            // regular text aligned to the top left.
            style.Font = new Font(StringResources.GetString(35809), 8f, FontStyle.Bold);
            style.TextColor = Color.DarkSlateBlue;
            style.TextShadowStyle = ShadowStyle.None;
            style.TextShadowColor = Color.Black;
            style.TextShadowOffset = 2;
            style.TextAlignment = TextAlignment.MiddleCenter;
            style.TextLeftMargin = 0;
            style.TextTopMargin = 0;
            style.TextRightMargin = 0;
            style.TextBottomMargin = 0;

            style.BorderTopColor = Color.LightSteelBlue;
            style.BorderTopWidth = 1;
            style.BorderLeftColor = Color.LightSteelBlue;
            style.BorderLeftWidth = 1;
            style.BorderBottomColor = Color.LightSteelBlue;
            style.BorderBottomWidth = 1;
            style.BorderRightColor = Color.LightSteelBlue;
            style.BorderRightWidth = 1;
            // LineColor is black here, while the list view main style uses LightSteelBlue for both
            // its borders and its lines.
            style.LineColor = Color.Black;

            // FillColor is Color.Transparent, which has alpha 0, while Brush still receives an
            // opaque solid (220, 220, 240).
            style.FillColor = Color.Transparent;
            style.Brush = new SolidBrush(Color.FromArgb(220, 220, 240));

            style.HeaderFont = new Font(StringResources.GetString(35809), 8f, FontStyle.Bold);
            style.HeaderTextColor = Color.DarkSlateBlue;
            style.HeaderTextShadowStyle = ShadowStyle.None;
            style.HeaderTextShadowColor = Color.Black;
            style.HeaderTextShadowOffset = 2;
            style.HeaderTextLeftMargin = 0;
            style.HeaderTextTopMargin = 0;
            style.HeaderTextRightMargin = 0;
            style.HeaderTextBottomMargin = 0;
            style.HeaderBorderTopColor = Color.LightSteelBlue;
            style.HeaderBorderTopWidth = 1;
            style.HeaderBorderLeftColor = Color.LightSteelBlue;
            style.HeaderBorderLeftWidth = 1;
            style.HeaderBorderBottomColor = Color.LightSteelBlue;
            style.HeaderBorderBottomWidth = 1;
            style.HeaderBorderRightColor = Color.LightSteelBlue;
            style.HeaderBorderRightWidth = 1;
            style.HeaderTextAlignment = TextAlignment.MiddleCenter;

            // This is the same opaque 90-degree gradient used by the list view group header and
            // main styles, created as a separate instance.
            style.HeaderBrush =
                new LinearGradientBrush(
                Color.FromArgb(220, 220, 240),
                Color.FromArgb(160, 170, 220), 90f);

            style.Image = null;
            style.ImageIndex = -2;
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageTransparency = 255;

            // Both TimePeriodHeaderHeight and ReferenceHeaderHeight are 0, while
            // DayNamesHeaderHeight is 24.
            settings.TimePeriodHeaderHeight = 0;
            settings.TitleFormat = StringResources.GetString(35816);
            settings.TitleSeparator = StringResources.GetString(35729);
            // With WeekPerRow, one visible column and five visible rows, the week range layout is
            // fully set.
            settings.ViewStyle = WeekRangeViewStyle.WeekPerRow;
            settings.VisibleColumns = 1;
            settings.VisibleRows = 5;
        }
    }
