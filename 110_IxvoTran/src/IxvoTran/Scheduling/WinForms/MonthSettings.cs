using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Specifies view settings that are characteristic to the single month view. Each setting
	/// left unset (the unset markers are set in the constructor) falls back to the month settings
	/// of the calendar's theme and then to a built-in default.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MonthSettings : ViewSettings
	{
		internal MonthSettings(Calendar calendar)
			: base(calendar)
		{
			// Day cell changes are forwarded unchanged so the view updates with them.
			daySettings = new CellSettings(calendar, CellKind.MonthView);
			daySettings.InternalSettingsChanged += new EventHandler<CellUpdateEventArgs>(daySettings_InternalSettingsChanged);
			headerStyle = MonthHeaderStyles.Unspecified;
			showDayOfWeek = State.Unspecified;
			weekHeaderStyle = MonthWeekHeaderStyle.Unspecified;
			showPaddingDays = State.Unspecified;
			daySpacing = -1;
			contentsMargin = -1;
			margin = -1;
			headerSpacing = -2;
			mainHeaderHeight = -1;
			subHeaderHeight = -1;
			weekNumbersHeaderWidth = -1;
			titleFormat = null;
			dayOfWeekFormat = DayOfWeekFormat.Unspecified;
			weekHeaderFormat = null;
			rotateWeekHeaderTexts = State.Unspecified;
			leadingWeekCount = -1;
			trailingWeekCount = -3;
			hideTrailingWeeks = State.Unspecified;
			showPaddingItems = State.Unspecified;
			filterWeekends = State.Unspecified;
			headerShadowStyle = ShadowStyle.Unspecified;
			headerShadowColor = Color.Empty;
			headerShadowOffset = -1;
			cellLayout = MonthCellLayout.Unspecified;

			if (calendar != null)
			{
				// Both styles cascade from the theme's month styles, so values left unset here
				// resolve from there; theme changes re-point the cascade.
				style = new Style(calendar.GetTheme().MonthSettings.Style);
				style.Changed += new EventHandler(style_Changed);
				paddingDaysStyle = new Style(calendar.GetTheme().MonthSettings.PaddingDaysStyle);
				paddingDaysStyle.Changed += new EventHandler(paddingDaysStyle_Changed);
				calendar.ThemeChanged += new EventHandler(calendar_ThemeChanged);
			}
			else
			{
				style = new Style();
				paddingDaysStyle = new Style();
			}
		}

		/// <summary>
		/// True if any setting or style holds a local value.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return daySettings.ShouldSerialize() ||
				style.ShouldSerialize() ||
				paddingDaysStyle.ShouldSerialize() ||
				ShouldSerializeHeaderStyle() ||
				ShouldSerializeShowDayOfWeek() ||
				ShouldSerializeWeekHeaderStyle() ||
				ShouldSerializeShowPaddingDays() ||
				ShouldSerializeDaySpacing() ||
				ShouldSerializeContentsMargin() ||
				ShouldSerializeMargin() ||
				ShouldSerializeHeaderSpacing() ||
				ShouldSerializeMainHeaderHeight() ||
				ShouldSerializeSubHeaderHeight() ||
				ShouldSerializeWeekNumbersHeaderWidth() ||
				ShouldSerializeTitleFormat() ||
				ShouldSerializeDayOfWeekFormat() ||
				ShouldSerializeWeekHeaderFormat() ||
				ShouldSerializeRotateWeekHeaderTexts() ||
				ShouldSerializeLeadingWeekCount() ||
				ShouldSerializeTrailingWeekCount() ||
				ShouldSerializeHideTrailingWeeks() ||
				ShouldSerializeShowPaddingItems() ||
				ShouldSerializeFilterWeekends() ||
				ShouldSerializeHeaderShadowStyle() ||
				ShouldSerializeHeaderShadowColor() ||
				ShouldSerializeHeaderShadowOffset() ||
				ShouldSerializeCellLayout();
		}

		/// <summary>
		/// Returns every setting to its unset marker through the setters, so each change raises
		/// its own notification.
		/// </summary>
		internal void Reset()
		{
			daySettings.Reset();
			style.Reset();
			paddingDaysStyle.Reset();
			ResetHeaderStyle();
			ResetShowDayOfWeek();
			ResetWeekHeaderStyle();
			ResetShowPaddingDays();
			ResetDaySpacing();
			ResetContentsMargin();
			ResetMargin();
			ResetHeaderSpacing();
			ResetMainHeaderHeight();
			ResetSubHeaderHeight();
			ResetWeekNumbersHeaderWidth();
			ResetTitleFormat();
			ResetDayOfWeekFormat();
			ResetWeekHeaderFormat();
			ResetRotateWeekHeaderTexts();
			ResetLeadingWeekCount();
			ResetTrailingWeekCount();
			ResetHideTrailingWeeks();
			ResetShowPaddingItems();
			ResetFilterWeekends();
			ResetHeaderShadowStyle();
			ResetHeaderShadowColor();
			ResetHeaderShadowOffset();
			ResetCellLayout();
		}

		private void style_Changed(object sender, EventArgs e)
		{
			OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
		}

		private void paddingDaysStyle_Changed(object sender, EventArgs e)
		{
			OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
		}

		private void daySettings_InternalSettingsChanged(object sender, CellUpdateEventArgs e)
		{
			OnInternalSettingsChanged(e.UpdateType, e.CellTypes);
		}

		private void calendar_ThemeChanged(object sender, EventArgs e)
		{
			// Only the cascade parents are re-pointed; locally set values stay.
			if (this.Calendar != null)
			{
				style.SetCascadeStyle(this.Calendar.GetTheme().MonthSettings.Style);
				paddingDaysStyle.SetCascadeStyle(this.Calendar.GetTheme().MonthSettings.PaddingDaysStyle);
			}
		}

		/// <summary>
		/// Gets the cell settings for normal days.
		/// </summary>
		[Description("The settings of the day cells.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CellSettings DaySettings
		{
			get { return daySettings; }
		}

		/// <summary>
		/// Gets or sets the default visual appearance of the month view.
		/// </summary>
		[Description("The default visual appearance of the month view.")]
		public override Style Style
		{
			get { return style; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value",
						SR.GetString("ExCantSetNull", "MonthSettings.Style"));

				style.Changed -= new EventHandler(style_Changed);
				style.SetCascadeStyle(null);
				style = value;
				if (this.Calendar != null)
					style.SetCascadeStyle(this.Calendar.GetTheme().MonthSettings.Style);
				style.Changed += new EventHandler(style_Changed);
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the padding days.
		/// </summary>
		[Description("The appearance of the padding days.")]
		public Style PaddingDaysStyle
		{
			get { return paddingDaysStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value",
						SR.GetString("ExCantSetNull", "MonthSettings.PaddingDaysStyle"));

				paddingDaysStyle.Changed -= new EventHandler(paddingDaysStyle_Changed);
				paddingDaysStyle.SetCascadeStyle(null);
				paddingDaysStyle = value;
				if (this.Calendar != null)
					paddingDaysStyle.SetCascadeStyle(this.Calendar.GetTheme().MonthSettings.PaddingDaysStyle);
				paddingDaysStyle.Changed += new EventHandler(paddingDaysStyle_Changed);
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		/// <summary>
		/// Gets or sets the style of the month view header.
		/// </summary>
		[Description("The style of the month view header.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public MonthHeaderStyles HeaderStyle
		{
			get
			{
				if (headerStyle != MonthHeaderStyles.Unspecified)
					return headerStyle;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HeaderStyle;

				return MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
			}
			set
			{
				if (headerStyle == value)
					return;

				headerStyle = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeHeaderStyle()
		{
			return headerStyle != MonthHeaderStyles.Unspecified;
		}

		private void ResetHeaderStyle()
		{
			HeaderStyle = MonthHeaderStyles.Unspecified;
		}

		/// <summary>
		/// Gets or sets whether the day of week is shown in the header.
		/// </summary>
		[Description("Whether the day of week is shown in the header.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowDayOfWeek
		{
			get
			{
				if (showDayOfWeek != State.Unspecified)
					return showDayOfWeek;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.ShowDayOfWeek;

				return State.Enabled;
			}
			set
			{
				if (showDayOfWeek == value)
					return;

				showDayOfWeek = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeShowDayOfWeek()
		{
			return showDayOfWeek != State.Unspecified;
		}

		private void ResetShowDayOfWeek()
		{
			ShowDayOfWeek = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the position of the week numbers in month view.
		/// </summary>
		[Description("The position of the week numbers in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public MonthWeekHeaderStyle WeekHeaderStyle
		{
			get
			{
				if (weekHeaderStyle != MonthWeekHeaderStyle.Unspecified)
					return weekHeaderStyle;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.WeekHeaderStyle;

				return MonthWeekHeaderStyle.None;
			}
			set
			{
				if (weekHeaderStyle == value)
					return;

				weekHeaderStyle = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeWeekHeaderStyle()
		{
			return weekHeaderStyle != MonthWeekHeaderStyle.Unspecified;
		}

		private void ResetWeekHeaderStyle()
		{
			WeekHeaderStyle = MonthWeekHeaderStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets whether padding days are displayed.
		/// </summary>
		[Description("Whether padding days are displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowPaddingDays
		{
			get
			{
				if (showPaddingDays != State.Unspecified)
					return showPaddingDays;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.ShowPaddingDays;

				return State.Enabled;
			}
			set
			{
				if (showPaddingDays == value)
					return;

				showPaddingDays = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeShowPaddingDays()
		{
			return showPaddingDays != State.Unspecified;
		}

		private void ResetShowPaddingDays()
		{
			ShowPaddingDays = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the number of pixels between cell contents in month view.
		/// </summary>
		[Description("The number of pixels between cell contents in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int DaySpacing
		{
			get
			{
				if (daySpacing != -1)
					return daySpacing;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.DaySpacing;

				return 1;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "DaySpacing", 0));

				if (daySpacing == value)
					return;

				daySpacing = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeDaySpacing()
		{
			return daySpacing != -1;
		}

		private void ResetDaySpacing()
		{
			DaySpacing = -1;
		}

		/// <summary>
		/// Gets or sets the number of pixels between cell edges and cell contents in month view.
		/// </summary>
		[Description("The number of pixels between cell edges and cell contents in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ContentsMargin
		{
			get
			{
				if (contentsMargin != -1)
					return contentsMargin;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.ContentsMargin;

				return 0;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "ContentsMargin", 0));

				if (contentsMargin == value)
					return;

				contentsMargin = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeContentsMargin()
		{
			return contentsMargin != -1;
		}

		private void ResetContentsMargin()
		{
			ContentsMargin = -1;
		}

		/// <summary>
		/// Gets or sets the number of pixels between cell edges and cell borders in month view.
		/// </summary>
		[Description("The number of pixels between cell edges and cell borders in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Margin
		{
			get
			{
				if (margin != -1)
					return margin;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.Margin;

				return 1;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "Margin", 0));

				if (margin == value)
					return;

				margin = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeMargin()
		{
			return margin != -1;
		}

		private void ResetMargin()
		{
			Margin = -1;
		}

		/// <summary>
		/// Gets or sets the spacing between the month view header and its contents.
		/// </summary>
		[Description("The spacing between the month view header and its contents.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int HeaderSpacing
		{
			get
			{
				if (headerSpacing != -2)
					return headerSpacing;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HeaderSpacing;

				return 0;
			}
			set
			{
				if (value != -2 && value < -1)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "HeaderSpacing", -1));

				if (headerSpacing == value)
					return;

				headerSpacing = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeHeaderSpacing()
		{
			return headerSpacing != -2;
		}

		private void ResetHeaderSpacing()
		{
			HeaderSpacing = -2;
		}

		/// <summary>
		/// Gets or sets the height of the month view header in pixels.
		/// </summary>
		[Description("The height of the month view header in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int MainHeaderHeight
		{
			get
			{
				if (mainHeaderHeight != -1)
					return mainHeaderHeight;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.MainHeaderHeight;

				return 30;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "MainHeaderHeight", 0));

				if (mainHeaderHeight == value)
					return;

				mainHeaderHeight = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeMainHeaderHeight()
		{
			return mainHeaderHeight != -1;
		}

		private void ResetMainHeaderHeight()
		{
			MainHeaderHeight = -1;
		}

		/// <summary>
		/// Gets or sets the height of the column header in pixels.
		/// </summary>
		[Description("The height of the column header in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SubHeaderHeight
		{
			get
			{
				if (subHeaderHeight != -1)
					return subHeaderHeight;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.SubHeaderHeight;

				return 16;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "SubHeaderHeight", 0));

				if (subHeaderHeight == value)
					return;

				subHeaderHeight = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeSubHeaderHeight()
		{
			return subHeaderHeight != -1;
		}

		private void ResetSubHeaderHeight()
		{
			SubHeaderHeight = -1;
		}

		/// <summary>
		/// Gets or sets the width of the column for week numbers in pixels.
		/// </summary>
		[Description("The width of the column for week numbers in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int WeekNumbersHeaderWidth
		{
			get
			{
				if (weekNumbersHeaderWidth != -1)
					return weekNumbersHeaderWidth;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.WeekNumbersHeaderWidth;

				return 0;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueLargerThanOrEqual", value, "WeekNumbersHeaderWidth", 0));

				if (weekNumbersHeaderWidth == value)
					return;

				weekNumbersHeaderWidth = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeWeekNumbersHeaderWidth()
		{
			return weekNumbersHeaderWidth != -1;
		}

		private void ResetWeekNumbersHeaderWidth()
		{
			WeekNumbersHeaderWidth = -1;
		}

		/// <summary>
		/// Gets or sets the format of the title in the header of month view.
		/// </summary>
		[Description("The format of the title in the header of month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string TitleFormat
		{
			get
			{
				if (titleFormat != null)
					return titleFormat;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.TitleFormat;

				return "{0} {1}";
			}
			set
			{
				// Formatting a date with the new string makes an invalid format throw here
				// rather than while drawing.
				if (value != null)
					DateTime.Now.ToString(value);

				if (titleFormat == value)
					return;

				titleFormat = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.HeaderArea);
			}
		}

		private bool ShouldSerializeTitleFormat()
		{
			return titleFormat != null;
		}

		private void ResetTitleFormat()
		{
			TitleFormat = null;
		}

		/// <summary>
		/// Gets or sets the format of day-of-week texts in month view.
		/// </summary>
		[Description("The format of day-of-week texts in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public DayOfWeekFormat DayOfWeekFormat
		{
			get
			{
				if (dayOfWeekFormat != DayOfWeekFormat.Unspecified)
					return dayOfWeekFormat;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.DayOfWeekFormat;

				return DayOfWeekFormat.Abbreviated;
			}
			set
			{
				if (dayOfWeekFormat == value)
					return;

				dayOfWeekFormat = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.HeaderArea);
			}
		}

		private bool ShouldSerializeDayOfWeekFormat()
		{
			return dayOfWeekFormat != DayOfWeekFormat.Unspecified;
		}

		private void ResetDayOfWeekFormat()
		{
			DayOfWeekFormat = DayOfWeekFormat.Unspecified;
		}

		/// <summary>
		/// Gets or sets the format of week-of-month texts in month view.
		/// </summary>
		[Description("The format of week-of-month texts in month view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string WeekHeaderFormat
		{
			get
			{
				if (weekHeaderFormat != null)
					return weekHeaderFormat;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.WeekHeaderFormat;

				return "{0}";
			}
			set
			{
				if (weekHeaderFormat == value)
					return;

				weekHeaderFormat = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.HeaderArea);
			}
		}

		private bool ShouldSerializeWeekHeaderFormat()
		{
			return weekHeaderFormat != null;
		}

		private void ResetWeekHeaderFormat()
		{
			WeekHeaderFormat = null;
		}

		/// <summary>
		/// Gets or sets whether week numbers are rotated 90 degrees anti-clockwise.
		/// </summary>
		[Description("Whether week numbers are rotated 90 degrees anti-clockwise.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State RotateWeekHeaderTexts
		{
			get
			{
				if (rotateWeekHeaderTexts != State.Unspecified)
					return rotateWeekHeaderTexts;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.RotateWeekHeaderTexts;

				return State.Disabled;
			}
			set
			{
				if (rotateWeekHeaderTexts == value)
					return;

				rotateWeekHeaderTexts = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.HeaderArea);
			}
		}

		private bool ShouldSerializeRotateWeekHeaderTexts()
		{
			return rotateWeekHeaderTexts != State.Unspecified;
		}

		private void ResetRotateWeekHeaderTexts()
		{
			RotateWeekHeaderTexts = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the number of empty rows at the start of the month grid.
		/// </summary>
		[Description("The number of empty rows at the start of the month grid.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int LeadingWeekCount
		{
			get
			{
				if (leadingWeekCount != -1)
					return leadingWeekCount;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.LeadingWeekCount;

				return 0;
			}
			set
			{
				if (value != -1 && (value < 0 || value > 5))
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueOutOfRange", value, "LeadingWeekCount", 0, 5));

				if (leadingWeekCount == value)
					return;

				leadingWeekCount = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeLeadingWeekCount()
		{
			return leadingWeekCount != -1;
		}

		private void ResetLeadingWeekCount()
		{
			LeadingWeekCount = -1;
		}

		/// <summary>
		/// Gets or sets the number of empty rows at the end of the month grid.
		/// </summary>
		[Description("The number of empty rows at the end of the month grid.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TrailingWeekCount
		{
			get
			{
				if (trailingWeekCount != -3)
					return trailingWeekCount;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.TrailingWeekCount;

				return 0;
			}
			set
			{
				if (value != -3 && (value < -2 || value > 5))
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueOutOfRange", value, "TrailingWeekCount", -2, 5));

				if (trailingWeekCount == value)
					return;

				trailingWeekCount = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeTrailingWeekCount()
		{
			return trailingWeekCount != -3;
		}

		private void ResetTrailingWeekCount()
		{
			TrailingWeekCount = -3;
		}

		/// <summary>
		/// Gets or sets whether empty grid rows at the end of the month are hidden.
		/// </summary>
		[Description("Whether empty grid rows at the end of the month are hidden.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State HideTrailingWeeks
		{
			get
			{
				if (hideTrailingWeeks != State.Unspecified)
					return hideTrailingWeeks;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HideTrailingWeeks;

				return State.Disabled;
			}
			set
			{
				if (hideTrailingWeeks == value)
					return;

				hideTrailingWeeks = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeHideTrailingWeeks()
		{
			return hideTrailingWeeks != State.Unspecified;
		}

		private void ResetHideTrailingWeeks()
		{
			HideTrailingWeeks = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets whether items are shown in padding days.
		/// </summary>
		[Description("Whether items are shown in padding days.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowPaddingItems
		{
			get
			{
				if (showPaddingItems != State.Unspecified)
					return showPaddingItems;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.ShowPaddingItems;

				return State.Disabled;
			}
			set
			{
				if (showPaddingItems == value)
					return;

				showPaddingItems = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeShowPaddingItems()
		{
			return showPaddingItems != State.Unspecified;
		}

		private void ResetShowPaddingItems()
		{
			ShowPaddingItems = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets whether weekend cells are hidden.
		/// </summary>
		[Description("Whether weekend cells are hidden.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State FilterWeekends
		{
			get
			{
				if (filterWeekends != State.Unspecified)
					return filterWeekends;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.FilterWeekends;

				return State.Disabled;
			}
			set
			{
				if (filterWeekends == value)
					return;

				filterWeekends = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.MonthRange);
			}
		}

		private bool ShouldSerializeFilterWeekends()
		{
			return filterWeekends != State.Unspecified;
		}

		private void ResetFilterWeekends()
		{
			FilterWeekends = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the style of the shadows cast by headers.
		/// </summary>
		[Description("The style of the shadows cast by headers.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShadowStyle HeaderShadowStyle
		{
			get
			{
				if (headerShadowStyle != ShadowStyle.Unspecified)
					return headerShadowStyle;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HeaderShadowStyle;

				return ShadowStyle.None;
			}
			set
			{
				if (headerShadowStyle == value)
					return;

				headerShadowStyle = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeHeaderShadowStyle()
		{
			return headerShadowStyle != ShadowStyle.Unspecified;
		}

		private void ResetHeaderShadowStyle()
		{
			HeaderShadowStyle = ShadowStyle.Unspecified;
		}

		/// <summary>
		/// Gets or sets the color of the header shadow.
		/// </summary>
		[Description("The color of the header shadow.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color HeaderShadowColor
		{
			get
			{
				if (!headerShadowColor.Equals(Color.Empty))
					return headerShadowColor;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HeaderShadowColor;

				return Color.FromArgb(100, 0, 0, 0);
			}
			set
			{
				if (headerShadowColor.Equals(value))
					return;

				headerShadowColor = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeHeaderShadowColor()
		{
			return !headerShadowColor.Equals(Color.Empty);
		}

		private void ResetHeaderShadowColor()
		{
			HeaderShadowColor = Color.Empty;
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

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.HeaderShadowOffset;

				return 3;
			}
			set
			{
				if (value != -1 && (value < 1 || value > 5))
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						SR.GetString("ExValueOutOfRange", value, "HeaderShadowOffset", 1, 5));

				if (headerShadowOffset == value)
					return;

				headerShadowOffset = value;
				OnInternalSettingsChanged(UpdateType.Redraw, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeHeaderShadowOffset()
		{
			return headerShadowOffset != -1;
		}

		private void ResetHeaderShadowOffset()
		{
			HeaderShadowOffset = -1;
		}

		/// <summary>
		/// Gets or sets how the cells of a single month are laid out.
		/// </summary>
		[Description("How the cells of a single month are laid out.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public MonthCellLayout CellLayout
		{
			get
			{
				if (cellLayout != MonthCellLayout.Unspecified)
					return cellLayout;

				if (this.Calendar != null)
					return this.Calendar.GetTheme().MonthSettings.CellLayout;

				return MonthCellLayout.Grid;
			}
			set
			{
				if (cellLayout == value)
					return;

				cellLayout = value;
				OnInternalSettingsChanged(UpdateType.Rebuild, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeCellLayout()
		{
			return cellLayout != MonthCellLayout.Unspecified;
		}

		private void ResetCellLayout()
		{
			CellLayout = MonthCellLayout.Unspecified;
		}

		/// <summary>
		/// Weekend filtering takes the weekend columns out of the week grid; the linear layout
		/// lays all days of the month in one row, so it reports Disabled even if FilterWeekends
		/// is Enabled.
		/// </summary>
		internal State RealFilterWeekends
		{
			get
			{
				if (CellLayout == MonthCellLayout.Linear)
					return State.Disabled;
				return FilterWeekends;
			}
		}

		/// <summary>
		/// Gets the time interval following or preceding the specified date: the horizontal
		/// arrow keys step one day (mirrored in right-to-left layout), the vertical ones a week.
		/// </summary>
		internal override TimeSpan GetSnapOffset(
			DateTime d, Keys key, bool forward, Rectangle bounds, RightToLeft rtol)
		{
			switch (key)
			{
				case Keys.Left:
					if (rtol == RightToLeft.Yes)
						return new TimeSpan(1, 0, 0, 0);
					return new TimeSpan(-1, 0, 0, 0);

				case Keys.Up:
					return new TimeSpan(-7, 0, 0, 0);

				case Keys.Right:
					if (rtol == RightToLeft.Yes)
						return new TimeSpan(-1, 0, 0, 0);
					return new TimeSpan(1, 0, 0, 0);

				case Keys.Down:
					return new TimeSpan(7, 0, 0, 0);

				default:
					return TimeSpan.Zero;
			}
		}

		internal override Orientation Layout
		{
			// The days of a month fill a row before moving to the next one.
			get { return Orientation.Horizontal; }
		}

		private CellSettings daySettings;
		private Style style;
		private Style paddingDaysStyle;
		private MonthHeaderStyles headerStyle;
		private State showDayOfWeek;
		private MonthWeekHeaderStyle weekHeaderStyle;
		private State showPaddingDays;
		private int daySpacing;
		private int contentsMargin;
		private int margin;
		private int headerSpacing;
		private int mainHeaderHeight;
		private int subHeaderHeight;
		private int weekNumbersHeaderWidth;
		private string titleFormat;
		private DayOfWeekFormat dayOfWeekFormat;
		private string weekHeaderFormat;
		private State rotateWeekHeaderTexts;
		private int leadingWeekCount;
		private int trailingWeekCount;
		private State hideTrailingWeeks;
		private State showPaddingItems;
		private State filterWeekends;
		private ShadowStyle headerShadowStyle;
		private Color headerShadowColor;
		private int headerShadowOffset;
		private MonthCellLayout cellLayout;
	}
}
