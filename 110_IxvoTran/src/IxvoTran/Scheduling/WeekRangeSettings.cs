using System;
using System.Linq;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
	/// Contains settings and style information for the <see cref="WeekRangeView" /> class.
	/// </summary>
  public class WeekRangeSettings : ViewSettings
  {
    #region Fields

    private CellSettings daySettings;
    
    private Style style;    
    private WeekRangeHeaderStyle headerStyle;
    
    private State showDayOfWeek;

    private Brush oddMonthsBrush;
    private Brush evenMonthsBrush;

    private int timePeriodHeaderHeight;
    private int referenceHeaderHeight;
    private int dayNamesHeaderHeight;
    private int visibleRows;
    private int visibleDays;

    private int margin;
    
    private State groupWeekends;

    private int daysToShow;

    private WeekRangeViewStyle viewStyle;
    private int dayDistance;
    private string titleFormat;
    private string titleSeparator;
    private string groupWeekendsTitleSeparator;
    private int visibleColumns;
    private DayOfWeekFormat dayOfWeekFormat;

    #endregion

    #region Construction

    /// <summary>
    /// Every override starts unset (-1, null or Unspecified), so each getter falls back to the
    /// renderer's settings, or to a fixed default when there is no owner.
    /// </summary>
    internal WeekRangeSettings(Calendar owner) : base(owner)
    {
      this.daySettings = new CellSettings(owner, SettingsSet.Week); 
      this.daySettings.Changed += OnDaySettingsChanged;

      this.headerStyle = WeekRangeHeaderStyle.Unspecified;
      this.showDayOfWeek = State.Unspecified;
      this.oddMonthsBrush = null;
      this.evenMonthsBrush = null;

      this.timePeriodHeaderHeight = -1;
      this.referenceHeaderHeight = -1;
      this.dayNamesHeaderHeight = -1;
      this.visibleRows = -1;

      this.margin = -1;

      this.groupWeekends = State.Unspecified;

      this.viewStyle = WeekRangeViewStyle.Unspecified;
      this.dayDistance = -1;

      this.titleFormat = null;
      this.titleSeparator = null;
      this.groupWeekendsTitleSeparator = null;

      this.visibleColumns = -1;
      this.dayOfWeekFormat = DayOfWeekFormat.Unspecified;

      // VisibleDays is never unset: it starts at 7 and only ViewStyle changes it.
      this.visibleDays = 7;

      this.daysToShow = -1;

      // With no owner there is nothing to cascade from, so the style is built bare and no change
      // events are hooked.
      if (owner == null)
        style = new Style();
      else
      {
        this.style = new Style(owner.ThemeInternal().WeekRangeSettings.Style);
        style.Changed += OnStyleChanged;
        // When the owner's week range settings change, the style is re-parented to the renderer's
        // current style.
        owner.ThemeChanged += OnOwnerWeekRangeSettingsChanged;
      }
    }

    /// <summary>
    /// Resets the settings to default values.
    /// </summary>
    /// <remarks><para>Calling this method restores the view styles colors, margins, fonts, 
    /// alignments and other settings to their default values.</para></remarks>
    internal void Reset()
    {
      // The setters are used rather than the fields, so each value that really changes raises its
      // own Changed event.
      this.daySettings.Localize();

      this.DayDistance = -1;
      this.DayNamesHeaderHeight = -1;
      this.DayOfWeekFormat = DayOfWeekFormat.Unspecified;
      this.EvenMonthsBrush = null;

      this.GroupWeekends = State.Unspecified;
      this.GroupWeekendsTitleSeparator = null;

      this.HeaderStyle = WeekRangeHeaderStyle.Unspecified;
      this.Margin = -1;
      this.OddMonthsBrush = null;
      this.ReferenceHeaderHeight = -1;

      this.ShowDayOfWeek = State.Unspecified;
      this.Style.Reset();
      this.TimePeriodHeaderHeight = -1;
      this.TitleFormat = null;
      this.TitleSeparator = null;

      this.VisibleColumns = -1;
      this.VisibleRows = -1;
      
      this.ViewStyle = WeekRangeViewStyle.Unspecified;

      // NumberOfDays is reset last, so a date range change is the final notice listeners receive.
      this.NumberOfDays = -1;
    }

    #endregion

    #region Event Handlers

    private void OnStyleChanged(object sender, EventArgs e)
    {
      RaiseChanged(ChangeType.Base);
    }

    /// <summary>
    /// Re-reads the renderer's settings on each call, so the cascade follows the newest source.
    /// </summary>
    private void OnOwnerWeekRangeSettingsChanged(object sender, EventArgs e)
    {
      if (this.Owner != null)
        this.style.SetCascadeStyle(this.Owner.ThemeInternal().WeekRangeSettings.Style);
    }

    /// <summary>
    /// Passes on the day settings' own change type, so a day-only change causes no more work than
    /// it needs.
    /// </summary>
    private void OnDaySettingsChanged(object sender, ViewSettingsChangedEventArgs e)
    {
      RaiseChanged(e.ChangeType);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the settings for the days displayed in the view.
    /// </summary>
    public CellSettings DaySettings
    {
      get { return daySettings; }
    }

    /// <summary>
    /// Gets or sets a <see cref="Style" /> object containing adjustments to the 
    /// view style.
    /// </summary>
    public override Style Style 
    { 
      get { return style; }
      set
      {
        // A null style is refused, because the getter, the cascade and the event hook all assume a
        // style object exists.
        if (value == null)
          throw new System.ArgumentNullException("Style", string.Format(Resources.ExNullArgument, "Style"));

        // The handler comes off the old style first, so the replaced style can no longer raise
        // changes here.
        this.style.Changed -= OnStyleChanged; 
        // The old style is cut from its cascade, so it stops inheriting from the renderer once it
        // is detached.
        this.style.SetCascadeStyle(null);
        this.style = value;
        if (this.Owner != null)
          this.style.SetCascadeStyle(this.Owner.ThemeInternal().WeekRangeSettings.Style);
        this.style.Changed += OnStyleChanged;
       
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// Gets or sets the style of the header that is displayed at top of week range controls.
    /// </summary>
    public WeekRangeHeaderStyle HeaderStyle
    {
      get 
      {
        if (this.headerStyle != WeekRangeHeaderStyle.Unspecified)
          return this.headerStyle;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.HeaderStyle;
        else
          return WeekRangeHeaderStyle.None; /* Default value */
      }
      set
      {
        if (this.headerStyle == value)
          return;

        this.headerStyle = value;
        RaiseChanged(ChangeType.Base); /* Changes layout */
      }
    }

    /// <summary>
    /// Indicates whether the day of the week should be displayed in each day's header.
    /// </summary>
    public State ShowDayOfWeek
    {
      get 
      {
        if (this.showDayOfWeek != State.Unspecified)
          return this.showDayOfWeek;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.ShowDayOfWeek;
        else
          return State.Enabled; /* Default value */
      }
      set
      {
        // While fewer than 7 days are visible (3 in SingleWeek), any value other than Unspecified
        // is silently ignored and no event is raised.
        if (this.VisibleDays < 7 && value != State.Unspecified)
          return;

        if (this.showDayOfWeek == value)
          return;

        this.showDayOfWeek = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// The brush used to paint the background of odd months.
    /// </summary>    
    public Brush OddMonthsBrush
    {
      get 
      {
        if (this.oddMonthsBrush != null)
          return this.oddMonthsBrush;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.OddMonthsBrush;
        else
          return null; /* Default value */
      }
      set
      {
        if (this.oddMonthsBrush == value)
          return;

        this.oddMonthsBrush = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// The brush used to paint the background of even months.
    /// </summary>    
    public Brush EvenMonthsBrush
    {
      get
      {
        if (this.evenMonthsBrush != null)
          return this.evenMonthsBrush;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.EvenMonthsBrush;
        else
          return null; /* Default value */
      }
      set
      {
        if (this.evenMonthsBrush == value)
          return;

        this.evenMonthsBrush = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// Gets or sets the height of the header showing time period information.
    /// </summary>
    public int TimePeriodHeaderHeight
    {
      get 
      {
        if (this.timePeriodHeaderHeight != -1)
          return this.timePeriodHeaderHeight;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.TimePeriodHeaderHeight;
        else
          return 0; /* Default value */
      }
      set
      {
        // -1 is the unset marker and passes; any other negative value throws.
        if (value != -1 && value < 0)
          throw new ArgumentOutOfRangeException("TimePeriodHeaderHeight",
            string.Format(Resources.ExBelowLowBound, value, "TimePeriodHeaderHeight", 0));

        if (this.timePeriodHeaderHeight == value)
          return;

        this.timePeriodHeaderHeight = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// Gets or sets the height of the header where references to other time 
    /// periods (dates of other weeks) are shown.
    /// </summary>
    public int ReferenceHeaderHeight
    {
      get 
      {
        if (this.referenceHeaderHeight != -1)
          return this.referenceHeaderHeight;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.ReferenceHeaderHeight;
        else
          return 0; /* Default value */
      }
      set
      {
        if (value != -1 && value < 0)
          throw new ArgumentOutOfRangeException("ReferenceHeaderHeight",
            string.Format(Resources.ExBelowLowBound, value, "ReferenceHeaderHeight", 0));

        if (this.referenceHeaderHeight == value)
          return;

        this.referenceHeaderHeight = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// Gets or sets the height of the header where day names are displayed.
    /// </summary>
    public int DayNamesHeaderHeight
    {
      get 
      {
        if (this.dayNamesHeaderHeight != -1)
          return this.dayNamesHeaderHeight;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.DayNamesHeaderHeight;
        else
          return 0; /* Default value */
      }
      set
      {
        if (value != -1 && value < 0)
          throw new ArgumentOutOfRangeException("DayNamesHeaderHeight",
            string.Format(Resources.ExBelowLowBound, value, "DayNamesHeaderHeight", 0));

        if (this.dayNamesHeaderHeight == value)
          return;

        this.dayNamesHeaderHeight = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// Gets or sets the number of days to display in the view.
    /// </summary>
    /// <remarks><para>You can change the number of days in the range to display, 
    /// e.g. 6 days instead of 7 days in a week.</para></remarks>
    public int NumberOfDays
    {
      get 
      {
        if (this.daysToShow != -1)
          return this.daysToShow;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.NumberOfDays;
        else
          return 0; /* Default value */
      }
      set
      {
        // The lowest accepted value is 1; -1 passes to restore the inherited value. The unset
        // default with no owner is 0.
        if (value != -1 && value < 1)
          throw new ArgumentOutOfRangeException("NumberOfDays",
             string.Format(Resources.ExBelowLowBound, value, "NumberOfDays", 1));

        if (this.daysToShow == value)
          return;

        this.daysToShow = value;

        // Raises DateRange rather than Base, since the number of days moves End.
        RaiseChanged(ChangeType.DateRange);
      }
    }

    /// <summary>
    /// Requires an owner; with a null owner this dereference throws.
    /// </summary>
    internal DateTime Start
    {
      get
      {
        return Owner.Date;
      }
    }

    /// <summary>
    /// Example: owner date 3 May with NumberOfDays 14 gives End 17 May, one past the last shown
    /// day.
    /// </summary>
    internal DateTime End
    {
      get
      {
        return Owner.Date.AddDays(NumberOfDays);
      }
    }

    /// <summary>
    /// Gets or sets the number of visible rows to use when multiple rows are displayed.
    /// </summary>
    /// <see cref="ViewStyle" />
    public int VisibleRows
    {
      get 
      {
        if (this.visibleRows != -1)
          return this.visibleRows;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.VisibleRows;
        else
          return 5; /* Default value */
      }
      set
      {
        // The accepted range is 1 to 10 inclusive, plus -1 for unset.
        if (value != -1 && ((value < 1) || (value > 10)))
          throw new ArgumentOutOfRangeException("VisibleRows",
             string.Format(Resources.ExOutOfRange, value, "VisibleRows", 1, 10));

        if (this.visibleRows == value)
          return;

        this.visibleRows = value;
        RaiseChanged(ChangeType.Base); /* Changed layout */
      }
    }

    /// <summary>
    /// Only WeekPerRow honours VisibleRows; every other style uses a fixed 3 rows.
    /// </summary>
    internal int EffectiveVisibleRows
    {
      get
      {
        if (this.ViewStyle == WeekRangeViewStyle.WeekPerRow)
          return this.VisibleRows;
        else 
          return 3 /* 3 rows when WeekOnTop or SingleWeek */;
      }
    }

    internal int VisibleDays
    {
      get { return this.visibleDays; }
    }

    /// <summary>
    /// Indicates whether the weekends (e.g. Saturday and Sunday) are displayed on 
    /// the same row.
    /// </summary>
    public State GroupWeekends
    {
      get 
      {
        if (this.groupWeekends != State.Unspecified)
          return this.groupWeekends;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.GroupWeekends;
        else
          return State.Enabled; /* Default value */
      }
      set
      {
        if (this.groupWeekends == value)
          return;

        this.groupWeekends = value;
        RaiseChanged(ChangeType.DateRange);
      }
    }

    /// <summary>
    /// Every style other than WeekPerRow always groups weekends, whatever GroupWeekends holds.
    /// </summary>
    internal bool ShouldGroupWeekends
    {
      get
      {
        return (ViewStyle != WeekRangeViewStyle.WeekPerRow) ||
          (GroupWeekends == State.Enabled);
      }
    }

    /// <summary>
    /// Gets or sets the way the view style displays dates in the control.
    /// </summary>
    /// <remarks><para>You can change the way a view style displays dates, e.g. WeekRangeView can display dates in week of on top style, 
    /// in a style where each week has its own row or in a single week row.</para></remarks>
    public WeekRangeViewStyle ViewStyle
    {
      get 
      {
        if (this.viewStyle != WeekRangeViewStyle.Unspecified)
          return this.viewStyle;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.ViewStyle;
        else
          return WeekRangeViewStyle.WeekPerRow; /* Default value */
      }
      set
      {
        if (this.viewStyle == value)
          return;

        this.viewStyle = value;
        // The switch reads the resolved ViewStyle. Every style other than SingleWeek shows 7 days.
        switch (this.ViewStyle)
        {
          case WeekRangeViewStyle.WeekPerRow: visibleDays = 7; break;
          case WeekRangeViewStyle.SingleWeek: visibleDays = 3; break;
          default: visibleDays = 7; break;
        }

        // Raises DateRange, since the style changes how many days each row holds.
        RaiseChanged(ChangeType.DateRange);
      }
    }
    
    /// <summary>
    /// Gets or sets the margin used in the view.
    /// </summary> 
    public int Margin
    {
      get 
      {
        if (this.margin != -1)
          return this.margin;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.Margin;
        else
          return 1; /* Default value */
      }
      set
      {
        if (value != -1 && value < 0)
          throw new ArgumentOutOfRangeException("Margin",
            string.Format(Resources.ExBelowLowBound, value, "Margin", 0));

        if (this.margin == value)
          return;

        this.margin = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// Gets or sets the distance between the displayed days.
    /// </summary>
	  public int DayDistance
    {
      get 
      {
        if (this.dayDistance != -1)
          return this.dayDistance;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.DayDistance;
        else
          return 1; /* Default value */
      }
      set
      {
        if (value != -1 && value < 0)
          throw new ArgumentOutOfRangeException("DayDistance",
            string.Format(Resources.ExBelowLowBound, value, "DayDistance", 0));

        if (this.dayDistance == value)
          return;

        this.dayDistance = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    /// <summary>
    /// The string format used to display the header for each date period.
    /// </summary>
    /// <remarks><para>The title format uses <see cref="DateTime.ToString(String)" /> method
    /// to format the title of each displayed date period.</para></remarks>
    public string TitleFormat
    {
      get 
      {
        if (this.titleFormat != null)
          return this.titleFormat;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.TitleFormat;
        else
          return "dd"; /* Default value */
      }
      set
      {
        if (this.titleFormat == value)
          return;

        // Formatting the current time makes a malformed format throw here, before it is stored,
        // and not during drawing. Null is exempt because it restores the inherited format.
        if (value != null)
        {
          try
          {
            DateTime now = DateTime.Now;
            now.ToString(value);
          }
          catch (Exception)
          {
            // The exception is rethrown unchanged, so the caller sees the formatting error itself.
            throw;
          }
        }

        this.titleFormat = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// The string used to separate the days of each period.
    /// </summary>
    public string TitleSeparator
    {
      get 
      {
        if (this.titleSeparator != null)
          return this.titleSeparator;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.TitleSeparator;
        else
          return "-"; /* Default value */
      }
      set
      {
        if (this.titleSeparator == value)
          return;

        this.titleSeparator = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// The string used to separate the days of grouped weekends period.
    /// </summary> 
    /// <remarks><para>You can use this property to change default display of weekends from Sa-Su to Sa/Su.</para></remarks>
    public string GroupWeekendsTitleSeparator
    {
      get 
      {
        if (this.groupWeekendsTitleSeparator != null)
          return this.groupWeekendsTitleSeparator;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.GroupWeekendsTitleSeparator;
        else
          return "/"; /* Default value */
      }
      set
      {
        if (this.groupWeekendsTitleSeparator == value)
          return;

        this.groupWeekendsTitleSeparator = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// The format (e.g. abbreviated, short, single letter, full, etc.)
    /// to use to display day of week
    /// </summary>
    public DayOfWeekFormat DayOfWeekFormat
    {
      get 
      {
        if (this.dayOfWeekFormat != DayOfWeekFormat.Unspecified)
          return this.dayOfWeekFormat;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.DayOfWeekFormat;
        else
          return DayOfWeekFormat.Abbreviated; /* Default value */
      }
      set
      {
        if (this.dayOfWeekFormat == value)
          return;

        this.dayOfWeekFormat = value;
        RaiseChanged(ChangeType.Visual);
      }
    }

    /// <summary>
    /// Gets or sets the number of visible columns.
    /// </summary>
    public int VisibleColumns
    {
      get 
      {
        if (this.visibleColumns != -1)
          return this.visibleColumns;
        else if (this.Owner != null)
          return this.Owner.ThemeInternal().WeekRangeSettings.VisibleColumns;
        else
          return 1; /* Default value */
      }
      set
      {
        // The lowest accepted value is 1; -1 passes to restore the inherited value.
        if (value != -1 && value < 1)
          throw new ArgumentOutOfRangeException("VisibleColumns",
            string.Format(Resources.ExBelowLowBound, value, "VisibleColumns", 1));

        if (this.visibleColumns == value)
          return;

        this.visibleColumns = value;
        RaiseChanged(ChangeType.Base);
      }
    }

    internal override Orientation Orientaion
    {
      get { return Orientation.Horizontal; }
    }

    #endregion
  }
}
