using SchedulingResources = global::IxvoTran.Scheduling.Resources;
using System;
using System.ComponentModel;
using global::System.Xml;
using global::System.Xml.Serialization;
using global::System.Reflection;
using Xamarin.Forms;
using Colors = global::IxvoTran.Drawing.Colors;
using DateTime = global::System.DateTime;
using Color = global::Xamarin.Forms.Color;
using Thickness = global::Xamarin.Forms.Thickness;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Contains the settings of a timeline.
	/// </summary>
	public sealed class TimelineSettings
  {
    /// <summary>
    /// Subscribers are called synchronously from every setter, so a handler that sets another
    /// property here re-enters OnPropertyChanged.
    /// </summary>
    private EventHandler<SettingsChangedEventArgs> propertyChanged;

    private Calendar calendar;
    private TimelineKind view;
    private TimeUnit unit;
    private int unitCount;
    private string format;
    private int size;
    private Style style;
    private State showTicks;
    private int tickSize;
    private State spanTexts;
    private int spanCellCount;
    private State showCurrentTime;
    private Color nowColor;
    private Color nowFillColor;

    internal TimelineSettings(Calendar calendar, TimelineKind view)
    {
      this.calendar = calendar;
      this.view = view;

      // Every field starts unset: -1, Unspecified, null or Colors.Empty. A getter then falls back
      // to the calendar's shared settings for this view and, without a calendar, to a fixed
      // default.
      this.unit = TimeUnit.Unspecified;
      this.unitCount = -1;
      this.format = null;
      this.size = -1;
      this.showTicks = State.Unspecified;
      this.tickSize = -1;
      this.spanTexts = State.Unspecified;
      this.spanCellCount = -1;
      this.showCurrentTime = State.Unspecified;
      this.nowColor = Colors.Empty;
      this.nowFillColor = Colors.Empty;

      // A standalone style is used when there is no calendar, so Style is never null.
      this.style = new Style();

      if (calendar is not null)
      {
        // The style is built from the shared per-view style so that unset style values cascade to
        // it.
        this.style = new Style(
          calendar.ThemeInternal().ResourceViewSettings.GetTimelineSettings(view).Style);

        // Both handlers stay attached for the object's lifetime. The calendar subscription keeps
        // this instance reachable from the calendar.
        this.style.Changed += OnStyle;
        calendar.ThemeChanged += OnCalendar;
      }
    }

		/// <summary>
		/// Each value goes through its setter, so each one that was set raises its own notification
		/// and returns to the fallback chain.
		/// </summary>
		internal void Reset()
    {
      Format = null;
      NowColor = Colors.Empty;
      NowFillColor = Colors.Empty;
      ShowCurrentTime = State.Unspecified; 
      ShowTicks = State.Unspecified;
      Size = -1;
      SpanCellCount = -1;
      SpanTexts = State.Unspecified;

      // The style is cleared in place rather than replaced, so its cascade and the OnStyle
      // subscription stay intact.
      this.style.Reset();

      TickSize = -1;
      Unit = TimeUnit.Unspecified;
      UnitCount = -1;
    }

    /// <summary>
    /// Any change inside the style is reported as an Options change, the same as replacing the
    /// style.
    /// </summary>
    private void OnStyle(object sender, EventArgs e)
    {
      OnPropertyChanged(new SettingsChangedEventArgs(
        PropertyType.Appearance));
    }

    /// <summary>
    /// When the calendar's resource styles change, the cascade is pointed at the current shared
    /// style for this view, because FindOrCreate may return a different object.
    /// </summary>
    private void OnCalendar(object sender, EventArgs e)
    {
      if (calendar is not null)
      {
        style.SetCascadeStyle(
          calendar.ThemeInternal().ResourceViewSettings.GetTimelineSettings(view).Style);
      }
    }

    private void OnPropertyChanged(SettingsChangedEventArgs e)
    {
      if (this.propertyChanged is not null)
        this.propertyChanged(this, e);
    }

    internal event EventHandler<SettingsChangedEventArgs> PropertyChanged
    {
      add { propertyChanged += value; }
      remove { propertyChanged -= value; }
    }

    /// <summary>
    /// Gets or sets the timeline style.
    /// </summary>
    public Style Style
    {
      get { return style; }
      set
      {
        if (value is null)
          throw new System.ArgumentNullException(
            nameof(Style), string.Format(
              SchedulingResources.ExNullArgument, "Style"));

        // The old style is detached and its cascade cleared first, so later edits to it no longer
        // raise notifications here.
        style.Changed -= OnStyle;
        style.SetCascadeStyle(null);

        style = value;

        // The new style inherits unset values from the shared view style, just like the
        // constructor's style.
        if (calendar is not null)
          style.SetCascadeStyle(
            calendar.ThemeInternal().ResourceViewSettings.GetTimelineSettings(view).Style);

        style.Changed += OnStyle;

        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the length of one time unit and the length of one timeline cell.
    /// </summary>
    /// <remarks><para>UnitCount is the number of time units spanned by a single cell in the timeline.</para>
    /// <para>Unit enumerates the supported time units and UnitCount determines the number of such units.
    /// The follow code sample demonstrates how this works:</para>
    /// <code>
    /// Timeline timeline; // got somewhere
    /// 
    /// // A timeline cell will represent one hour
    /// timeline.Unit = TimeUnit.Hour;
    /// timeline.UnitCount = 1;
    /// 
    /// // A timeline cell will represent fifteen minutes
    /// timeline.Unit = TimeUnit.Minute;
    /// timeline.UnitCount = 15;
    /// 
    /// // A timeline cell will represent 2 days
    /// timeline.Unit = TimeUnit.Day;
    /// timeline.UnitCount = 2;
    /// </code>
    /// </remarks>
    public TimeUnit Unit
    {
      get 
      {
        // Unspecified means "inherit". Assigning TimeUnit.Unspecified restores the fallback
        // instead of storing a unit.
        if (this.unit != TimeUnit.Unspecified)
          return this.unit;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).Unit;

        return TimeUnit.Day;
      }
      set
      {
        // The equality check skips notifications for no-op assignments. The same guard appears in
        // every setter.
        if (this.unit == value)
          return;

        this.unit = value;
        // Unit, UnitCount and Size change cell geometry, so they raise Layout. The other
        // properties raise only Options.
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Layout));
      }
    }

    /// <summary>
    /// Gets or sets the length of one time unit and the length of one timeline cell.
    /// </summary>
    /// <remarks><para>UnitCount is the number of time units spanned by a single cell in the timeline.</para>
    /// <para>Unit enumerates the supported time units and UnitCount determines the number of such units.
    /// The follow code sample demonstrates how this works:</para>
    /// <code>
    /// Timeline timeline; // got somewhere
    /// 
    /// // A timeline cell will represent one hour
    /// timeline.Unit = TimeUnit.Hour;
    /// timeline.UnitCount = 1;
    /// 
    /// // A timeline cell will represent fifteen minutes
    /// timeline.Unit = TimeUnit.Minute;
    /// timeline.UnitCount = 15;
    /// 
    /// // A timeline cell will represent 2 days
    /// timeline.Unit = TimeUnit.Day;
    /// timeline.UnitCount = 2;
    /// </code>
    /// </remarks>
    public int UnitCount
    {
      get 
      {
        if (this.unitCount != -1)
          return this.unitCount;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).UnitCount;

        return 1;
      }
      set
      {
        // -1 is accepted as "unset". Otherwise at least 1 is required, so 0 throws even though
        // Size and TickSize allow 0.
        if (value != -1 && value <= 0)
          throw new System.ArgumentOutOfRangeException(
            nameof(UnitCount), string.Format(
              SchedulingResources.ExBelowLowBound, value, "UnitCount", 1));
        if (this.unitCount == value)
          return;

        this.unitCount = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Layout));
      }
    }

    /// <summary>
    /// Gets or sets the date-time format used for labeling timeline cells.
    /// </summary>
    /// <remarks>The format string must conform to the .NET specification for date and time formats.</remarks>
    public string Format
    {
      get
      {
        if (this.format is not null)
          return format;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).Format;

        // The default label shows abbreviated day name and day number, such as "Mon 3".
        return "ddd d";
      }
      set
      {
        // null clears the value and skips validation. An invalid pattern throws FormatException
        // from ToString before the field is touched, so the previous format is kept.
        if (value is not null)
          try
          {
            // validate the formatting string
            DateTime.Now.ToString(value);
          }
          catch (Exception)
          {
            throw;
          }

        if (this.format == value)
          return;

        this.format = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the size of a timeline cell in device-independent units (1/96th inch per unit).
    /// </summary>
    /// <remarks>Size must not be negative.</remarks>
    public int Size
    {
      get 
      { 
        if (this.size != -1)
          return size;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).Size;

        // The default cell is 24 units, which is 0.25 inch at 96 units per inch.
        return 24;
      }
      set
      {
        // -1 resets to the fallback. Any other negative value throws, and 0 is allowed.
        if (value != -1 && value < 0)
          throw new System.ArgumentOutOfRangeException(
            nameof(Size), string.Format(
              SchedulingResources.ExBelowLowBound, value, "Size", 0));
        if (this.size == value)
          return;

        this.size = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Layout));
      }
    }

    /// <summary>
    /// Follows the ShouldSerialize/Reset naming convention used by serializers and designers. Size
    /// is persisted only when explicitly set, and ResetSize returns it to the fallback chain.
    /// </summary>
    private bool ShouldSerializeSize()
    {
      return this.size != -1;
    }

    private void ResetSize()
    {
      Size = -1;
    }

    /// <summary>
    /// Gets or sets whether the timeline should divide its cells with tick boxes.
    /// </summary>
    public State ShowTicks
    {
      get 
      {
        if (this.showTicks != State.Unspecified)
          return this.showTicks;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).ShowTicks;

        return State.Enabled;
      }
      set
      {
        if (this.showTicks == value)
          return;

        this.showTicks = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the size of the tick boxes on the timeline.
    /// </summary>
    /// <remarks><para>Tick size is specified in device-independent units (1/96th inch per unit).</para>
    /// <para>Note that the width of each tick box is divided in two halves - the lower and the upper half.
    /// A single tick can represent a time with the start on one cell and the end on another. That's why
    /// you should set the value of this property to a value less than half of the value of the Size property.</para></remarks>
    /// <seealso cref="IxvoTran.Scheduling.TimelineSettings.Size">Size</seealso>
    public int TickSize
    {
      get 
      {
        if (this.tickSize != -1)
          return this.tickSize;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).TickSize;

        // The default of 7 stays below half of the default Size of 24, which is 12, as the remarks
        // require.
        return 7;
      }
      set
      {
        // The getter does not check against Size, so a TickSize larger than half a cell is stored
        // as given.
        if (value != -1 && value < 0)
          throw new System.ArgumentOutOfRangeException(
            nameof(TickSize), string.Format(
              SchedulingResources.ExBelowLowBound, value, "TickSize", 0));
        if (this.tickSize == value)
          return;

        this.tickSize = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets whether Timeline should display text in the timeline header.
    /// </summary>
    public State SpanTexts
    {
      get 
      {
        if (this.spanTexts != State.Unspecified)
          return this.spanTexts;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).SpanTexts;

        return State.Disabled; 
      }
      set
      {
        if (this.spanTexts == value)
          return;

        this.spanTexts = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the number of cells to be cevered with the root span in the timeline header.
    /// </summary>
    public int SpanCellCount
    {
      get
      {
        if (this.spanCellCount != -1)
          return this.spanCellCount;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().ResourceViewSettings.
            GetTimelineSettings(this.view).SpanCellCount;

        // With the default of 0 cells, nothing is covered by the root span unless a value is set.
        return 0;
      }
      set
      {
        if (value != -1 && value < 0)
          throw new System.ArgumentOutOfRangeException(
            nameof(SpanCellCount), string.Format(
              SchedulingResources.ExBelowLowBound, value, "SpanCellCount", 0));
        if (this.spanCellCount == value)
          return;

        this.spanCellCount = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets whether Timeline should display the current time.
    /// </summary>
    public State ShowCurrentTime
    {
      get
      {
        if (this.showCurrentTime != State.Unspecified)
          return this.showCurrentTime;
        // Current-time settings fall back to the calendar's TimetableSettings instead of the
        // per-view resource settings that the other properties use.
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().TimetableSettings.ShowCurrentTime;

        return State.Disabled;
      }
      set
      {
        if (this.showCurrentTime == value)
          return;

        this.showCurrentTime = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the color of the current time marker in the timeline.
    /// </summary>
    public Color NowColor
    {
      get
      {
        // Colors.Empty is the "unset" sentinel, so assigning it restores the fallback. A color
        // that equals Colors.Empty cannot be stored as an explicit value.
        if (!this.nowColor.Equals(Colors.Empty))
          return this.nowColor;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().TimetableSettings.NowColor;
        return Color.Orange;
      }
      set
      {
        if (this.nowColor.Equals(value))
          return;

        this.nowColor = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }

    /// <summary>
    /// Gets or sets the fill color of timeline cells that correspond to the
    /// current time.
    /// </summary>
    public Color NowFillColor
    {
      get 
      {
        // The fill color has the same fallback as NowColor, and its built-in default is also
        // Orange.
        if (!this.nowFillColor.Equals(Colors.Empty))
          return this.nowFillColor;
        if (this.calendar is not null)
          return this.calendar.ThemeInternal().TimetableSettings.NowFillColor;
        return Color.Orange;
      }
      set
      {
        if (this.nowFillColor.Equals(value))
          return;

        this.nowFillColor = value;
        OnPropertyChanged(new SettingsChangedEventArgs(
          PropertyType.Appearance));
      }
    }
  }
}
