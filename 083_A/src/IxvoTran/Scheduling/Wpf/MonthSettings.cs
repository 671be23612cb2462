using System.Windows;
using System.Windows.Media.Effects;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Defines the settings of a calendar displayed in a MonthCalendarPresenter.
	/// </summary>
	public class MonthSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of this type.
		/// </summary>
		public MonthSettings()
			: base()
		{
			// Coercion runs on each style property here so that its coerce callback is applied
			// before any value is set; without it a property left unset would report its raw null
			// default rather than the coerced value.
			CoerceValue(DaySettingsProperty);
			// CalendarStyle and the six style properties that follow share CoerceCalendarStyle, so
			// each needs its own CoerceValue call; a newly added style property must be added to
			// this list too.
			CoerceValue(CalendarStyleProperty);
			CoerceValue(HeaderStyleProperty);
			CoerceValue(SubHeaderStyleProperty);
			CoerceValue(PaddingDaysStyleProperty);
			CoerceValue(PaddingDaysHeaderStyleProperty);
			CoerceValue(SelectedElementsStyleProperty);
			CoerceValue(SelectedElementsHeaderStyleProperty);
		}


		/// <summary>
		/// Identifies the <see cref="DaySettings"/> property.
		/// </summary>
		private static readonly DependencyProperty DaySettingsProperty =
			DependencyProperty.Register("DaySettings", typeof(CellSettings), typeof(MonthSettings),
			new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
				new CoerceValueCallback(CoerceDateSchedule), MetadataFlags.None));


		/// <summary>
		/// Gets or sets the settings for days in a MonthCalendarPresenter.
		/// </summary>
		public CellSettings DaySettings
		{
			// DaySettings is backed by a private identifier, so it can only be read or set through
			// this accessor and cannot be bound or coerced from outside the class.
			get { return (CellSettings)GetValue(DaySettingsProperty); }
			// Setting a value goes through CoerceDateSchedule and then OnStyleChanged, so the
			// stored value may differ from the one assigned.
			set { SetValue(DaySettingsProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="CalendarStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the calendar area of a month presenter.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			// A style set here passes through CoerceCalendarStyle before OnStyleChanged sees it.
			get { return (CalendarStyle)this.GetValue(CalendarStyleProperty); }
			set { this.SetValue(CalendarStyleProperty, value); }
		}

		
		/// <summary>
		/// Identifies the <see cref="HeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyProperty.Register("HeaderStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));

		
		/// <summary>
		/// Gets or sets the style applied to the day headers in a month presenter.
		/// </summary>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)this.GetValue(HeaderStyleProperty); }
			set { this.SetValue(HeaderStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SubHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SubHeaderStyleProperty =
			DependencyProperty.Register("SubHeaderStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the date headers in a month presenter.
		/// </summary>
		public CalendarStyle SubHeaderStyle
		{
			get { return (CalendarStyle)this.GetValue(SubHeaderStyleProperty); }
			set { this.SetValue(SubHeaderStyleProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="PaddingDaysStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PaddingDaysStyleProperty =
			DependencyProperty.Register("PaddingDaysStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the padding days in a MonthCalendarPresenter.
		/// </summary>
		public CalendarStyle PaddingDaysStyle
		{
			get { return (CalendarStyle)this.GetValue(PaddingDaysStyleProperty); }
			set { this.SetValue(PaddingDaysStyleProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="PaddingDaysHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PaddingDaysHeaderStyleProperty =
			DependencyProperty.Register("PaddingDaysHeaderStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the headers of the padding days in a MonthCalendarPresenter.
		/// </summary>
		public CalendarStyle PaddingDaysHeaderStyle
		{
			get { return (CalendarStyle)this.GetValue(PaddingDaysHeaderStyleProperty); }
			set { this.SetValue(PaddingDaysHeaderStyleProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="SelectedElementsStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsStyleProperty =
			DependencyProperty.Register("SelectedElementsStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the days that need to be accentuated in a MonthCalendarPresenter
		/// (such as selected days, days containing items, days added to a DirtyRanges collection etc).
		/// </summary>
		public CalendarStyle SelectedElementsStyle
		{
			get { return (CalendarStyle)this.GetValue(SelectedElementsStyleProperty); }
			set { this.SetValue(SelectedElementsStyleProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="SelectedElementsHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsHeaderStyleProperty =
			DependencyProperty.Register("SelectedElementsHeaderStyle", typeof(CalendarStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged),
					new CoerceValueCallback(CoerceCalendarStyle)));


		/// <summary>
		/// Gets or sets the style applied to the headers of days that need to be accentuated in a MonthCalendarPresenter
		/// (such as selected days, days containing items, days added to a DirtyRanges collection etc).
		/// </summary>
		public CalendarStyle SelectedElementsHeaderStyle
		{
			get { return (CalendarStyle)this.GetValue(SelectedElementsHeaderStyleProperty); }
			set { this.SetValue(SelectedElementsHeaderStyleProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="HeaderStyles"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStylesProperty =
			DependencyProperty.Register("HeaderStyles", typeof(MonthHeaderStyles), typeof(MonthSettings),
				new CalendarPropertyMetadata(MonthHeaderStyles.None, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the headers of a month item calendar.
		/// </summary>
		public MonthHeaderStyles HeaderStyles
		{
			// Changes raise OnSettingChanged rather than OnStyleChanged, as do all the non-style
			// settings below.
			get { return (MonthHeaderStyles)this.GetValue(HeaderStylesProperty); }
			set { this.SetValue(HeaderStylesProperty, value); }
		}



		/// <summary>
		/// Identifies the <see cref="ShowDayOfWeek"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowDayOfWeekProperty =
			DependencyProperty.Register("ShowDayOfWeek", typeof(bool), typeof(MonthSettings),
				new CalendarPropertyMetadata(false, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets whether to display day headers (names) above each week.
		/// </summary>
		public bool ShowDayOfWeek
		{
			get { return (bool)this.GetValue(ShowDayOfWeekProperty); }
			set { this.SetValue(ShowDayOfWeekProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="WeekHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WeekHeaderStyleProperty =
			DependencyProperty.Register("WeekHeaderStyle", typeof(MonthWeekHeaderStyle), typeof(MonthSettings),
				new CalendarPropertyMetadata(MonthWeekHeaderStyle.None, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets whether to display the header numbers of each week on the left side.
		/// </summary>
		public MonthWeekHeaderStyle WeekHeaderStyle
		{
			get { return (MonthWeekHeaderStyle)this.GetValue(WeekHeaderStyleProperty); }
			set { this.SetValue(WeekHeaderStyleProperty, value); }
		}



		/// <summary>
		/// Identifies the <see cref="ShowPaddingDays"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowPaddingDaysProperty =
			DependencyProperty.Register("ShowPaddingDays", typeof(bool), typeof(MonthSettings),
				new CalendarPropertyMetadata(false, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets whether to show days from the previous and next month.
		/// </summary>
		public bool ShowPaddingDays
		{
			get { return (bool)this.GetValue(ShowPaddingDaysProperty); }
			set { this.SetValue(ShowPaddingDaysProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="ShowPaddingItems"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowPaddingItemsProperty =
			DependencyProperty.Register("ShowPaddingItems", typeof(bool), typeof(MonthSettings),
				new CalendarPropertyMetadata(false, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets whether to show items from the previous and next month.
		/// </summary>
		public bool ShowPaddingItems
		{
			get { return (bool)this.GetValue(ShowPaddingItemsProperty); }
			set { this.SetValue(ShowPaddingItemsProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="MainHeaderHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MainHeaderHeightProperty =
			DependencyProperty.Register("MainHeaderHeight", typeof(int), typeof(MonthSettings),
				new CalendarPropertyMetadata(0, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the height of the main headers area of a MonthCalendarPresenter.
		/// </summary>
		public int MainHeaderHeight
		{
			// Registered with a default of 0 and no coerce callback, so negative values are stored
			// as given.
			get { return (int)this.GetValue(MainHeaderHeightProperty); }
			set { this.SetValue(MainHeaderHeightProperty, value); }
		}


        /// <summary>
        /// Identifies the <see cref="SubHeaderHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubHeaderHeightProperty =
            DependencyProperty.Register("SubHeaderHeight", typeof(int), typeof(MonthSettings),
                new CalendarPropertyMetadata(0, new PropertyChangedCallback(OnSettingChanged)));


        /// <summary>
        /// Gets or sets the height of the sub headers of a MonthCalendarPresenter.
        /// </summary>
        public int SubHeaderHeight
        {
            get { return (int)this.GetValue(SubHeaderHeightProperty); }
            set { this.SetValue(SubHeaderHeightProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="WeekNumbersHeaderWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekNumbersHeaderWidthProperty =
            DependencyProperty.Register("WeekNumbersHeaderWidth", typeof(int), typeof(MonthSettings),
                new CalendarPropertyMetadata(0, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the width of week numbers headers in a MonthCalendarPresenter.
		/// </summary>
		public int WeekNumbersHeaderWidth
		{
			get { return (int)this.GetValue(WeekNumbersHeaderWidthProperty); }
			set { this.SetValue(WeekNumbersHeaderWidthProperty, value); }
		}



		/// <summary>
		/// Identifies the <see cref="TitleFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFormatProperty =
			DependencyProperty.Register("TitleFormat", typeof(string), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the format string used for calendar's title.
		/// </summary>
		public string TitleFormat
		{
			// Null by default; the property declares no fallback format of its own.
			get { return (string)this.GetValue(TitleFormatProperty); }
			set { this.SetValue(TitleFormatProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekFormatProperty =
			DependencyProperty.Register("DayOfWeekFormat", typeof(DayOfWeekFormat), typeof(MonthSettings),
				new CalendarPropertyMetadata(IxvoTran.Scheduling.Wpf.DayOfWeekFormat.SingleLetter,
					new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the format of day headers in a MonthCalendarPresenter.
		/// </summary>
		public DayOfWeekFormat DayOfWeekFormat
		{
			// Defaults to SingleLetter rather than to the first member of the enumeration.
			get { return (DayOfWeekFormat)this.GetValue(DayOfWeekFormatProperty); }
			set { this.SetValue(DayOfWeekFormatProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="WeekHeaderFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WeekHeaderFormatProperty =
			DependencyProperty.Register("WeekHeaderFormat", typeof(string), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the format string for the headers of weeks.
		/// </summary>
		public string WeekHeaderFormat
		{
			get { return (string)this.GetValue(WeekHeaderFormatProperty); }
			set { this.SetValue(WeekHeaderFormatProperty, value); }
		}


		/// <summary>
		/// Identifies <see cref="RotateWeekHeaderTexts"/> dependency property. This field is read-only.
		/// </summary>
		public static readonly DependencyProperty RotateWeekHeaderTextsProperty =
			DependencyProperty.Register("RotateWeekHeaderTexts", typeof(bool), typeof(MonthSettings),
				new CalendarPropertyMetadata(false, new PropertyChangedCallback(OnSettingChanged), MetadataFlags.AffectsLayout));


		/// <summary>
		/// Gets or sets whether texts in week header area should be
		/// displayed at an angle of 90 degrees.
		/// </summary>
		public bool RotateWeekHeaderTexts
		{
			// Unlike most settings here, this one is registered with AffectsLayout, so changing it
			// also affects layout and not only the setting itself.
			get { return (bool)this.GetValue(RotateWeekHeaderTextsProperty); }
			set { this.SetValue(RotateWeekHeaderTextsProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="Effect"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EffectProperty =
			DependencyProperty.Register("Effect", typeof(Effect), typeof(MonthSettings),
				new CalendarPropertyMetadata(null, new PropertyChangedCallback(OnSettingChanged)));


		/// <summary>
		/// Gets or sets the Effect to be applied to the entire MonthCalendarPresenter.
		/// </summary>
		public Effect Effect
		{
			get { return (Effect)this.GetValue(EffectProperty); }
			set { this.SetValue(EffectProperty, value); }
		}


		/// <summary>
		/// Identifies <see cref="LeadingWeekCount"/> dependency property. This field is read-only.
		/// </summary>
		public static readonly DependencyProperty LeadingWeekCountProperty =
			DependencyProperty.Register("LeadingWeekCount", typeof(int), typeof(MonthSettings),
				new CalendarPropertyMetadata(0, 
					new PropertyChangedCallback(OnSettingChanged), 
					MetadataFlags.None));


		/// <summary>
		/// Gets or sets the number of empty weeks to show before the
		/// beginning of time axis.
		/// </summary>
		public int LeadingWeekCount
		{
			// Defaults to 0 and is not coerced, so the value is stored exactly as assigned.
			get { return (int)GetValue(LeadingWeekCountProperty); }
			set { SetValue(LeadingWeekCountProperty, value); }
		}


		/// <summary>
		/// Identifies <see cref="TrailingWeekCount"/> dependency property. This field is read-only.
		/// </summary>
		public static readonly DependencyProperty TrailingWeekCountProperty =
			DependencyProperty.Register("TrailingWeekCount", typeof(int), typeof(MonthSettings),
				new CalendarPropertyMetadata(0, 
					new PropertyChangedCallback(OnSettingChanged), 
					MetadataFlags.None));


		/// <summary>
		/// Gets or sets the number of empty weeks to show after the
		/// end of time axis.
		/// </summary>
		public int TrailingWeekCount
		{
			// Defaults to 0 and is not coerced, so the value is stored exactly as assigned.
			get { return (int)GetValue(TrailingWeekCountProperty); }
			set { SetValue(TrailingWeekCountProperty, value); }
		}


		/// <summary>
		/// Identifies <see cref="CellLayout"/> dependency property. This field is read-only.
		/// </summary>
		public static readonly DependencyProperty CellLayoutProperty =
			DependencyProperty.Register("CellLayout", typeof(MonthCellLayout), typeof(MonthSettings),
				new CalendarPropertyMetadata(MonthCellLayout.Linear,
					new PropertyChangedCallback(OnSettingChanged), 
					MetadataFlags.AffectsLayout));


		/// <summary>
		/// Gets or sets the cell layout style for the month presenter
		/// control.
		/// </summary>
		public MonthCellLayout CellLayout
		{
			// Also registered with AffectsLayout; the default is Linear.
			get { return (MonthCellLayout)GetValue(CellLayoutProperty); }
			set { SetValue(CellLayoutProperty, value); }
		}

	}
}
