/*
 * Holds the week-range view's settings for one calendar and resolves each one in three steps: a
 * value set on this object, then the matching setting of the calendar's current theme, then a
 * fixed fallback when no calendar is attached. Each overridable field uses a marker (-1, null,
 * Unspecified or Color.Empty) to mean "not set", and the private ShouldSerialize and Reset pairs
 * test for that marker and restore it. Every real change goes to OnInternalSettingsChanged with an
 * update kind and the affected cell types, including changes relayed from the nested day settings
 * and the style. GetSnapOffset turns navigation keys into date steps that depend on the days per
 * row. A designer action list at the end adds view, theme, dialog and docking items to the
 * calendar's smart tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Common.WinForms;
using IxvoTran.Scheduling.WinForms;
using Design = System.ComponentModel.Design;
using Drawing = IxvoTran.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class WeekRangeSettings : ViewSettings
	{
		/// <summary>
		/// All overridable fields start at their not-set marker, so every getter first defers to
		/// the theme. daysPerRow is the exception: it starts at a concrete 7, which matches the
		/// week-per-row layout. The calendar may be null; then the style has no cascade source and
		/// no theme-change subscription is made.
		/// </summary>
		internal WeekRangeSettings(Calendar calendar):
			base(calendar)
		{
			daySettings = new CellSettings(calendar, CellKind.Unclickable);
			// Day-cell changes are relayed through daySettings_InternalSettingsChanged, so
			// listeners on this object receive them with their original update kind and cell
			// types.
			daySettings.InternalSettingsChanged += new EventHandler<CellUpdateEventArgs>(daySettings_InternalSettingsChanged);
			headerStyle = WeekRangeHeaderStyle.Unspecified;
			showDayOfWeek = State.Unspecified;
			oddMonthsBrush = null;
			evenMonthsBrush = null;
			timePeriodHeaderHeight = -1;
			referenceHeaderHeight = -1;
			dayNamesHeaderHeight = -1;
			visibleRows = -1;
			groupWeekends = State.Unspecified;
			viewStyle = WeekRangeViewStyle.Unspecified;
			margin = -1;
			dayDistance = -1;
			titleFormat = null;
			titleSeparator = null;
			groupWeekendsTitleSeparator = null;
			headerShadowStyle = ShadowStyle.Unspecified;
			headerShadowColor = Color.Empty;
			headerShadowOffset = -1;
			visibleColumns = -1;
			dayOfWeekFormat = DayOfWeekFormat.Unspecified;
			daysPerRow = 7;

			if (calendar != null)
			{
				// The local style is seeded from the theme's week-range style.
				// calendar_ThemeChanged re-points its cascade source whenever the theme switches.
				style = new Style(calendar.GetCurrentTheme().WeekRangeSettings.Style);
				style.Changed += new EventHandler(style_Changed);
				calendar.ThemeChanged += new EventHandler(calendar_ThemeChanged);
			}
			else
				style = new Style();
		}

		internal bool ShouldSerialize()
		{
			// Returns true when at least one setting differs from its marker, or when the nested
			// day settings or style report local values. Evaluation stops at the first such
			// setting.
			return ShouldSerializeDayDistance() ||
				ShouldSerializeDayOfWeekFormat() ||
				ShouldSerializeDayNamesHeaderHeight() ||
				ShouldSerializeDaySettings() ||
				ShouldSerializeEvenMonthsBrush() ||
				ShouldSerializeGroupWeekends() ||
				ShouldSerializeGroupWeekendsTitleSeparator() ||
				ShouldSerializeHeaderShadowColor() ||
				ShouldSerializeHeaderShadowOffset() ||
				ShouldSerializeHeaderShadowStyle() ||
				ShouldSerializeHeaderStyle() ||
				ShouldSerializeMargin() ||
				ShouldSerializeOddMonthsBrush() ||
				ShouldSerializeReferenceHeaderHeight() ||
				ShouldSerializeShowDayOfWeek() ||
				ShouldSerializeStyle() ||
				ShouldSerializeTimePeriodHeaderHeight() ||
				ShouldSerializeTitleFormat() ||
				ShouldSerializeTitleSeparator() ||
				ShouldSerializeViewStyle() ||
				ShouldSerializeVisibleColumns() ||
				ShouldSerializeVisibleRows();
		}

		internal void Reset()
		{
			// Each reset goes through the public setter with the marker, so every property that
			// really changes raises its own notification. The style and day settings are reset in
			// place rather than replaced.
			ResetDayDistance();
			ResetDayOfWeekFormat();
			ResetDayNamesHeaderHeight();
			ResetDaySettings();
			ResetEvenMonthsBrush();
			ResetGroupWeekends();
			ResetGroupWeekendsTitleSeparator();
			ResetHeaderShadowColor();
			ResetHeaderShadowOffset();
			ResetHeaderShadowStyle();
			ResetHeaderStyle();
			ResetMargin();
			ResetOddMonthsBrush();
			ResetReferenceHeaderHeight();
			ResetShowDayOfWeek();
			ResetStyle();
			ResetTimePeriodHeaderHeight();
			ResetTitleFormat();
			ResetTitleSeparator();
			ResetViewStyle();
			ResetVisibleColumns();
			ResetVisibleRows();
		}

		#region Properties

		/// <summary>
		/// Controls the visual appearance of the days in the calendar.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Settings used to visualize days in a WeekRange view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CellSettings DaySettings
		{
			get { return daySettings; }
		}
		private bool ShouldSerializeDaySettings()
		{
			return daySettings.ShouldSerialize();
		}
		private void ResetDaySettings()
		{
			daySettings.Reset();
		}

		/// <summary>
		/// Controls the contents, fonts and appearance of the
		/// calendar.
		/// </summary>
		[Description("The default visual appearance of calendar elements.")]
		public override Style Style
		{
			get { return style; }
			set
			{
				// Null is rejected because the getter, the change handlers and
				// ShouldSerializeStyle all dereference the style without checks.
				if (value == null)
					throw new ArgumentNullException(
						SR.GetString("InvalidArgumentNull_StyleCannotSet"));

				// The old style is detached from both the change event and its cascade source
				// before it is dropped. This stops later edits to it from triggering layouts here.
				style.Changed -= new EventHandler(style_Changed);
				style.SetCascadeStyle(null);

				style = value;
				// Without a calendar, the new style gets no cascade source from this setter.
				if (this.Calendar != null)
					style.SetCascadeStyle(this.Calendar.GetCurrentTheme().WeekRangeSettings.Style);

				style.Changed += new EventHandler(style_Changed);

				// A style swap can affect every cell type, so it requests a layout for All rather
				// than only week-range cells.
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}
		private bool ShouldSerializeStyle()
		{
			return style.ShouldSerialize();
		}
		private void ResetStyle()
		{
			style.Reset();
		}

		/// <summary>
		/// Gets or sets the style of the view's header.
		/// </summary>
		[Description("The style of the time-period header, displayed above the day-names header.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public WeekRangeHeaderStyle HeaderStyle
		{
			get
			{
				// Same resolution order as the other properties: the local value, then the current
				// theme's week-range setting, then a fixed fallback (None here) when no calendar
				// is attached.
				if (headerStyle != WeekRangeHeaderStyle.Unspecified)
					return headerStyle;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.HeaderStyle;
				else
					return WeekRangeHeaderStyle.None;
			}
			set
			{
				// Equal values return early, so repeated assignments raise no change notification.
				// The setters below follow the same rule.
				if (headerStyle == value)
					return;
				headerStyle = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeHeaderStyle()
		{
			return (headerStyle != WeekRangeHeaderStyle.Unspecified);
		}
		private void ResetHeaderStyle()
		{
			this.HeaderStyle = WeekRangeHeaderStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets a value that determines whether the day names
		/// are displayed in the week's header.
		/// </summary>
		[Description("Specifies whether the day names are displayed in the header area of the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowDayOfWeek
		{
			get
			{
				if (showDayOfWeek != State.Unspecified)
					return showDayOfWeek;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.ShowDayOfWeek;
				else
					return State.Enabled;
			}
			set
			{
				// In the single-week style daysPerRow is 3, so every assignment is ignored. That
				// includes the marker written by ResetShowDayOfWeek, so the stored value stays as
				// it was.
				if (this.DaysPerRow < 7)
					return;

				if (showDayOfWeek == value)
					return;
				showDayOfWeek = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeShowDayOfWeek()
		{
			return (showDayOfWeek != State.Unspecified);
		}
		private void ResetShowDayOfWeek()
		{
			this.ShowDayOfWeek = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the brush used to paint
		/// the background of all odd months' areas in the WeekRange view.
		/// </summary>
		[Description("The brush used to paint the background of all odd months' areas in the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Drawing.Brush OddMonthsBrush
		{
			get
			{
				// Null doubles as the not-set marker, so assigning null always falls back to the
				// theme's brush rather than clearing the brush.
				if (oddMonthsBrush != null)
					return oddMonthsBrush;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.OddMonthsBrush;
				else
					return null;
			}
			set
			{
				if (oddMonthsBrush == value)
					return;
				oddMonthsBrush = value;
				// Brush changes request only a repaint, while the size settings below request a
				// layout.
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeOddMonthsBrush()
		{
			return (oddMonthsBrush != null);
		}
		private void ResetOddMonthsBrush()
		{
			this.OddMonthsBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush used to paint
		/// the background of all even months' areas in the WeekRange view.
		/// </summary>
		[Description("The brush used to paint the background of all odd months' areas in the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Drawing.Brush EvenMonthsBrush
		{
			get
			{
				if (evenMonthsBrush != null)
					return evenMonthsBrush;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.EvenMonthsBrush;
				else
					return null;
			}
			set
			{
				if (evenMonthsBrush == value)
					return;
				evenMonthsBrush = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeEvenMonthsBrush()
		{
			return (evenMonthsBrush != null);
		}
		private void ResetEvenMonthsBrush()
		{
			this.EvenMonthsBrush = null;
		}

		/// <summary>
		/// Gets or sets a value indicating the height of the time-period header in the WeekRange view.
		/// </summary>
		[Description("The height of the time-period header in the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TimePeriodHeaderHeight
		{
			get
			{
				if (timePeriodHeaderHeight != -1)
					return timePeriodHeaderHeight;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.TimePeriodHeaderHeight;
				else
					return 0;
			}
			set
			{
				// -1 passes as the not-set marker. Any other negative value throws, and 0 is
				// accepted.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(value.ToString(), "TimePeriodHeaderHeight", "The height of the header must be greater than zero.");

				if (timePeriodHeaderHeight == value)
					return;
				timePeriodHeaderHeight = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeTimePeriodHeaderHeight()
		{
			return (timePeriodHeaderHeight != -1);
		}
		private void ResetTimePeriodHeaderHeight()
		{
			this.TimePeriodHeaderHeight = -1;
		}

		/// <summary>
		/// Gets or sets a value indicating the height of the resource header in the WeekRange view.
		/// </summary>
		[Description("The height of the resource header in the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ReferenceHeaderHeight
		{
			get
			{
				if (referenceHeaderHeight != -1)
					return referenceHeaderHeight;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.ReferenceHeaderHeight;
				else
					return 0;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(value.ToString(), "ReferenceHeaderHeight", "The height of the header must be greater than zero.");

				if (referenceHeaderHeight == value)
					return;
				referenceHeaderHeight = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeReferenceHeaderHeight()
		{
			return (referenceHeaderHeight != -1);
		}
		private void ResetReferenceHeaderHeight()
		{
			this.ReferenceHeaderHeight = -1;
		}

		/// <summary>
		/// Gets or sets a value indicating the height of the day names area in the WeekRange view.
		/// </summary>
		[Description("The height of the day-names header in the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int DayNamesHeaderHeight
		{
			get
			{
				if (dayNamesHeaderHeight != -1)
					return dayNamesHeaderHeight;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.DayNamesHeaderHeight;
				else
					return 0;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(value.ToString(), "DayNamesHeaderHeight", "The height of the header must be greater than zero.");

				if (dayNamesHeaderHeight == value)
					return;
				dayNamesHeaderHeight = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeDayNamesHeaderHeight()
		{
			return (dayNamesHeaderHeight != -1);
		}
		private void ResetDayNamesHeaderHeight()
		{
			this.DayNamesHeaderHeight = -1;
		}

		/// <summary>
		/// Gets the number of visible days in the calendar.
		/// </summary>
		[Description("The total number of days displayed in the WeekRange view.")]
		public int NumberOfDays
		{
			// Counts days inclusively. For example, Date on the 1st and EndDate on the 7th give a
			// 6-day difference, plus 1 gives 7. TimeSpan.Days drops any partial day.
			get { return (this.EndDate - this.StartDate).Days + 1; }
		}

		/// <summary>
		/// Both bounds are read straight from the calendar. Unlike the settings above, they have no
		/// fallback for a missing calendar.
		/// </summary>
		internal DateTime StartDate
		{
			get
			{
				return this.Calendar.Date;
			}
		}

		internal DateTime EndDate
		{
			get
			{
				return this.Calendar.EndDate;
			}
		}

		/// <summary>
		/// Gets or sets the number of visible calendar rows.
		/// </summary>
		[Description("The number of weeks visible at a time.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int VisibleRows
		{
			get
			{
				if (visibleRows != -1)
					return visibleRows;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.VisibleRows;
				else
					return 5;
			}
			set
			{
				// && binds tighter than ||, so this reads (value != -1 && value < 1) || value >
				// 10. As a result -1 passes, 0 and 11 throw, and 1 through 10 are stored.
				if (value != -1 && value < 1 || value > 10)
					throw new ArgumentOutOfRangeException(value.ToString(),
						"VisibleRows",
						"The number of visible rows must be between 1 and 10.");

				if (visibleRows == value)
					return;
				visibleRows = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeVisibleRows()
		{
			return (visibleRows != -1);
		}
		private void ResetVisibleRows()
		{
			this.VisibleRows = -1;
		}

		internal int RealVisibleRows
		{
			get
			{
				// Only the week-per-row style uses VisibleRows; every other style uses a fixed 3
				// rows.
				if (this.ViewStyle == WeekRangeViewStyle.WeekPerRow)
					return this.VisibleRows;
				else
					return 3;
			}
		}

		internal int DaysPerRow
		{
			get
			{
				// Changed only by the ViewStyle setter. GetSnapOffset and the ShowDayOfWeek setter
				// base their behaviour on whether it equals 7.
				return daysPerRow;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the weekend
		/// is grouped in a single calendar cell.
		/// </summary>
		[Description("Specifies whether weekend days are grouped in a single calendar cell.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State GroupWeekends
		{
			get
			{
				if (groupWeekends != State.Unspecified)
					return groupWeekends;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.GroupWeekends;
				else
					return State.Enabled;
			}
			set
			{
				if (groupWeekends == value)
					return;
				groupWeekends = value;

				// Requests a Full update, the same kind as ViewStyle, instead of the Layout used
				// by size settings.
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeGroupWeekends()
		{
			return groupWeekends != State.Unspecified;
		}
		private void ResetGroupWeekends()
		{
			this.GroupWeekends = State.Unspecified;
		}

		internal bool RealGroupWeekends
		{
			get 
			{
				// Outside the week-per-row style, weekends always count as grouped; GroupWeekends
				// decides only inside that style. For example, SingleWeek with GroupWeekends set
				// to Disabled still yields true.
				return this.ViewStyle != WeekRangeViewStyle.WeekPerRow ||
					this.GroupWeekends == State.Enabled;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the view style of the Week range.
		/// </summary>
		[Description("The style of the WeekRange view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public WeekRangeViewStyle ViewStyle
		{
			get
			{
				if (viewStyle != WeekRangeViewStyle.Unspecified)
					return viewStyle;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.ViewStyle;
				else
					return WeekRangeViewStyle.WeekPerRow;
			}
			set
			{
				if (viewStyle == value)
					return;
				viewStyle = value;
				// The switch reads the resolved property, not the field. So assigning Unspecified
				// picks up the theme's view style (or WeekPerRow without a calendar) before
				// daysPerRow is chosen. Any style other than the two listed leaves daysPerRow
				// unchanged.
				switch (this.ViewStyle)
				{
					case WeekRangeViewStyle.WeekPerRow :
						daysPerRow = 7;
						break;
					case WeekRangeViewStyle.SingleWeek :
						daysPerRow = 3;
						break;
				}

				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.WeekRange);
			}
		}

		private bool ShouldSerializeViewStyle()
		{
			return viewStyle != WeekRangeViewStyle.Unspecified;
		}
		private void ResetViewStyle()
		{
			this.ViewStyle = WeekRangeViewStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets the distance between the outermost border and the rest of the calendar contents.
		/// </summary>
		[Description("The distance between the outermost border and the rest of the calendar contents.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Margin
		{
			get
			{
				if (margin != -1)
					return margin;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.Margin;
				else
					return 1;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(value.ToString(), "Margin", "The margin must be a non-negative number.");

				if (margin == value)
					return;
				margin = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeMargin()
		{
			return margin != -1;
		}
		private void ResetMargin()
		{
			this.Margin = -1;
		}

		/// <summary>
		/// Gets or sets the distance between adjacent days.
		/// </summary>
		[Description("The distance between adjacent days.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int DayDistance
		{
			get
			{
				if (dayDistance != -1)
					return dayDistance;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.DayDistance;
				else
					return 1;
			}
			set
			{
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(value.ToString(), "DayDistance", "The day distance must be a non-negative number.");

				if (dayDistance == value)
					return;
				dayDistance = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeDayDistance()
		{
			return dayDistance != -1;
		}
		private void ResetDayDistance()
		{
			this.DayDistance = -1;
		}

		/// <summary>
		/// Gets or sets the format used to display the calendar's title.
		/// </summary>
		[Description("The format of the calendar's title.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string TitleFormat
		{
			get
			{
				if (titleFormat != null)
					return titleFormat;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.TitleFormat;
				else
					return "MMMM yyyy";
			}
			set
			{
				if (value != null)
				{
					// check validity of format
					try
					{
						// Formatting the current time tests the pattern. An invalid pattern throws
						// before the field is touched, so the old format stays in effect; the
						// catch rethrows the exception unchanged. Null skips the test because it
						// means "use the theme's format".
						DateTime.Now.ToString(value);
					}
					catch (Exception)
					{
						throw;
					}
				}

				if (titleFormat == value)
					return;
				titleFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeTitleFormat()
		{
			return titleFormat != null;
		}
		private void ResetTitleFormat()
		{
			this.TitleFormat = null;
		}

		/// <summary>
		/// Gets or sets the string used to separate dates in the calendar's title.
		/// </summary>
		[Description("The string used as a separator in the calendar's title.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string TitleSeparator
		{
			get
			{
				if (titleSeparator != null)
					return titleSeparator;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.TitleSeparator;
				else
					return "/";
			}
			set
			{
				// Only null falls back to the theme's separator; any other string is kept as a
				// local override.
				if (titleSeparator == value)
					return;
				titleSeparator = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeTitleSeparator()
		{
			return titleSeparator != null;
		}
		private void ResetTitleSeparator()
		{
			this.TitleSeparator = null;
		}

		/// <summary>
		/// Gets or sets the string used to separate days in the calendar's title
		/// when composite weekend day is shown.
		/// </summary>
		[Description("The separator string displayed between the weekend day names when GroupWeekends is enabled.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string GroupWeekendsTitleSeparator
		{
			get
			{
				if (groupWeekendsTitleSeparator != null)
					return groupWeekendsTitleSeparator;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.GroupWeekendsTitleSeparator;
				else
					return "-";
			}
			set
			{
				if (groupWeekendsTitleSeparator == value)
					return;

				groupWeekendsTitleSeparator = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeGroupWeekendsTitleSeparator()
		{
			return groupWeekendsTitleSeparator != null;
		}
		private void ResetGroupWeekendsTitleSeparator()
		{
			this.GroupWeekendsTitleSeparator = null;
		}

		/// <summary>
		/// Gets or sets the way the days of week are displayed.
		/// </summary>
		[Description("The display format of days of the week.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public DayOfWeekFormat DayOfWeekFormat
		{
			get
			{
				if (dayOfWeekFormat != DayOfWeekFormat.Unspecified)
					return dayOfWeekFormat;
				else
					if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.DayOfWeekFormat;
				else
					return DayOfWeekFormat.Abbreviated;
			}
			set
			{
				if (dayOfWeekFormat == value)
					return;
				dayOfWeekFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeDayOfWeekFormat()
		{
		    return dayOfWeekFormat != DayOfWeekFormat.Unspecified;
		}
		private void ResetDayOfWeekFormat()
		{
		    this.DayOfWeekFormat = DayOfWeekFormat.Unspecified;
		}

		/// <summary>
		/// Gets or sets the style of the headers' shadows.
		/// </summary>
		[Description("The style of the headers' shadows.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShadowStyle HeaderShadowStyle
		{
			get
			{
				if (headerShadowStyle != ShadowStyle.Unspecified)
					return headerShadowStyle;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.HeaderShadowStyle;
				else
					return ShadowStyle.None;
			}
			set
			{
				if (headerShadowStyle == value)
					return;
				headerShadowStyle = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeHeaderShadowStyle()
		{
			return headerShadowStyle != ShadowStyle.Unspecified;
		}
		private void ResetHeaderShadowStyle()
		{
			this.HeaderShadowStyle = ShadowStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets the color of the headers' shadows.
		/// </summary>
		[Description("The color of the headers' shadows.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color HeaderShadowColor
		{
			get 
			{
				// Color.Empty marks "not set". The fallback is black with alpha 0x64 (100 of 255),
				// which gives a partly transparent shadow.
				if (!headerShadowColor.Equals(Color.Empty))
					return headerShadowColor;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.HeaderShadowColor;
				else
					return Color.FromArgb(0x64, Color.Black);
			}
			set 
			{
				// Assigning Color.Empty clears the override, which is how ResetHeaderShadowColor
				// works.
				if (headerShadowColor.Equals(value))
					return;
				headerShadowColor = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeHeaderShadowColor()
		{
			return !headerShadowColor.Equals(Color.Empty);
		}
		private void ResetHeaderShadowColor()
		{
			this.HeaderShadowColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the offset of the shadows from the headers that cast them.
		/// </summary>
		[Description("The offset of the shadows from the headers that cast them.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int HeaderShadowOffset
		{
			get
			{
				if (headerShadowOffset != -1)
					return headerShadowOffset;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.HeaderShadowOffset;
				else
					return 3;
			}
			set
			{
				// Unlike the header heights, 0 is rejected here: apart from -1, only 1 through 5
				// are accepted.
				if (value != -1 && (value < 1 || value > 5))
					throw new ArgumentOutOfRangeException(value.ToString(),
						"HeaderShadowOffset",
						"The header shadow offset must be between 1 and 5.");

				if (headerShadowOffset == value)
					return;
				headerShadowOffset = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeHeaderShadowOffset()
		{
			return headerShadowOffset != -1;
		}
		private void ResetHeaderShadowOffset()
		{
			this.HeaderShadowOffset = -1;
		}
		
		/// <summary>
		/// Gets or sets the number of resource columns visible at a time.
		/// </summary>
		[Description("The number of columns visible in a view displaying multiple resources.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int VisibleColumns
		{
			get
			{
				if (visibleColumns != -1)
					return visibleColumns;
				else if (this.Calendar != null)
					return this.Calendar.GetCurrentTheme().WeekRangeSettings.VisibleColumns;
				else
					return 1;
			}
			set
			{
				// Apart from -1, only positive counts are accepted, so 0 throws.
				if (value != -1 && value < 1)
					throw new ArgumentOutOfRangeException(value.ToString(),
						"VisibleColumns",
						"The number of visible columns must be positive.");

				if (visibleColumns == value)
					return;
				visibleColumns = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.WeekRange);
			}
		}
		private bool ShouldSerializeVisibleColumns()
		{
			return visibleColumns != -1;
		}
		private void ResetVisibleColumns()
		{
			this.VisibleColumns = -1;
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// Any edit to the style is treated as affecting the layout of all cell types.
		/// </summary>
		private void style_Changed(object sender, EventArgs e)
		{
			OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
		}

		/// <summary>
		/// Only the style needs rewiring on a theme switch, because the other properties read the
		/// current theme on every get.
		/// </summary>
		private void calendar_ThemeChanged(object sender, EventArgs e)
		{
			if (this.Calendar != null)
				style.SetCascadeStyle(this.Calendar.GetCurrentTheme().WeekRangeSettings.Style);
		}

		/// <summary>
		/// Passes the day settings' update kind and cell types through unchanged.
		/// </summary>
		private void daySettings_InternalSettingsChanged(object sender, CellUpdateEventArgs e)
		{
			OnInternalSettingsChanged(e.UpdateType, e.CellTypes);
		}

		#endregion

		/// <summary>
		/// The week-range view reports a horizontal layout whatever its settings.
		/// </summary>
		internal override Orientation Layout
		{
			get { return Orientation.Horizontal; }
		}

		internal override TimeSpan GetSnapOffset(
			DateTime startTime,			
			Keys key,
			bool shift,
			Rectangle unit,
			RightToLeft direction)
		{
			// Maps a navigation key to the time step applied to the date; startTime, shift and
			// unit do not affect the result. Left and Right swap direction under right-to-left
			// layout. Up and Down move a week when rows hold seven days, otherwise one day. Any
			// other key returns zero.
			switch (key)
			{
				case Keys.Left:
					return direction == RightToLeft.Yes ? TimeSpanFactory.OneDay : TimeSpanFactory.NegativeOneDay;
				case Keys.Up:
					return this.daysPerRow == 7 ? TimeSpanFactory.NegativeOneWeek : TimeSpanFactory.NegativeOneDay;
				case Keys.Right:
					return direction == RightToLeft.Yes ? TimeSpanFactory.NegativeOneDay : TimeSpanFactory.OneDay;
				case Keys.Down:
					return this.daysPerRow == 7 ? TimeSpanFactory.OneWeek : TimeSpanFactory.OneDay;
				case Keys.PageUp:
					// When rows hold seven days, a page step covers all visible rows: with
					// VisibleRows 5 that is 7 * 5 = 35 days. With three days per row, a page moves
					// 7 days.
					return -TimeSpan.FromDays(this.daysPerRow == 7 ? this.daysPerRow * this.VisibleRows : 7);
				case Keys.PageDown:
					return TimeSpan.FromDays(this.daysPerRow == 7 ? this.daysPerRow * this.VisibleRows : 7);
				default:
					return TimeSpan.Zero;
			}
		}

		// private fields
		private CellSettings daySettings;
		/// <summary>
		/// Non-null once constructed. It is replaced only through the Style setter, which moves the
		/// change subscription to the new style.
		/// </summary>
		private Style style;
		/// <summary>
		/// From here to dayOfWeekFormat, except daysPerRow, each field holds either a local
		/// override or its not-set marker as assigned in the constructor.
		/// </summary>
		private WeekRangeHeaderStyle headerStyle;
		private State showDayOfWeek;
		private Drawing.Brush oddMonthsBrush;
		private Drawing.Brush evenMonthsBrush;
		private int timePeriodHeaderHeight;
		private int referenceHeaderHeight;
		private int dayNamesHeaderHeight;
		private int visibleRows;
		private State groupWeekends;
		private WeekRangeViewStyle viewStyle;
		private int margin;
		private int dayDistance;
		private string titleFormat;
		private string titleSeparator;
		private string groupWeekendsTitleSeparator;
		private ShadowStyle headerShadowStyle;
		private Color headerShadowColor;
		private int headerShadowOffset;
		private int visibleColumns;
		/// <summary>
		/// A concrete count, never a marker. It is set in the constructor and by the ViewStyle
		/// setter, where the only assigned values are 7 and 3.
		/// </summary>
		private int daysPerRow;
		private DayOfWeekFormat dayOfWeekFormat;

	}
}

/// <summary>
/// Supplies the calendar's smart-tag panel in the designer. It offers two property items bound to
/// View and Theme, a dialog command and a docking command, grouped under three headers by matching
/// category names.
/// </summary>
internal class CalendarActionList : Design.DesignerActionList
{
	public CalendarActionList(IComponent component) 
		: base(component) 
	{
		// calendar is null when the component is not a Calendar. uiService is null when the
		// designer offers no IUIService, which ShowSettingsDialog checks for.
		this.calendar = component as Calendar;
		uiService = GetService(typeof(IUIService)) as IUIService;
	}

	public override Design.DesignerActionItemCollection GetSortedActionItems() 
	{
		// A new collection is built on every call, and the order of the Add calls is the order in
		// which the items are listed.
		Design.DesignerActionItemCollection colItems = new Design.DesignerActionItemCollection();
        
		colItems.Add(new Design.DesignerActionHeaderItem("Standard"));
		// The first argument names the property on this list that the designer binds by
		// reflection, so it must match View and Theme exactly. The third argument must equal a
		// header's category name for the item to be grouped under it.
		colItems.Add(new Design.DesignerActionPropertyItem("View",
			"View",
			"Standard",
			"Gets or sets the view used to display calendar contents."));
		colItems.Add(new Design.DesignerActionPropertyItem("Theme",
			"Theme",
			"Standard",
			"The visual theme applied to the calendar."));

		colItems.Add(new Design.DesignerActionHeaderItem("Appearance"));
		// Method items also bind by name, so renaming ShowSettingsDialog or DockToFill breaks the
		// item without a compile error.
		colItems.Add(new Design.DesignerActionMethodItem(this, 
			"ShowSettingsDialog", 
			"Set Style...", 
			"Appearance", 
			"Change the visual appearance of calendar elements."));

		colItems.Add(new Design.DesignerActionHeaderItem("Actions"));
		colItems.Add(new Design.DesignerActionMethodItem(this,
			"DockToFill",
			"Dock in parent container",
			"Actions",
			"The calendar will cover the entire surface of its parent container."));

		return colItems;
	}

	public void ShowSettingsDialog()
	{
		// Without the designer's UI service there is no owner window, so the command does nothing.
		if (uiService == null)
			return;

		// The form is shown modally, owned by the designer window, and disposed by the using block
		// once it closes.
		using (AboutForm form = new AboutForm())
			form.ShowDialog(uiService.GetDialogOwnerWindow());
	}

	public void DockToFill()
	{
		// Dock is set through the property descriptor rather than directly so the designer records
		// the change. The change is then written into the form's generated code and can be undone.
		TypeDescriptor.GetProperties(this.calendar)["Dock"].SetValue(this.calendar, DockStyle.Fill);
	}

	public CalendarView View
	{
		get { return this.calendar.CurrentView; }
		// Writes go through TypeDescriptor for the same reason as DockToFill. Reads use the
		// property directly because they need no notification.
		set { TypeDescriptor.GetProperties(this.calendar)["CurrentView"].SetValue(this.calendar, value); }
	}

	public ThemeType Theme
	{
		get { return this.calendar.Theme; }
		// Theme follows the same pattern: a direct read, and a write through the descriptor so the
		// designer tracks it.
		set { TypeDescriptor.GetProperties(this.calendar)["Theme"].SetValue(this.calendar, value); }
	}

	// private fields
	private Calendar calendar;
	private IUIService uiService;
}
