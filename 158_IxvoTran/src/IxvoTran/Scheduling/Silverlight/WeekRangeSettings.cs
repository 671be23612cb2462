using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using App.MultiCalendarCells;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    /// <summary>
    /// Contains settings for WeekRangeView.
    /// </summary>
    public class WeekRangeSettings : CalendarSettings
    {
        /// <summary>
        /// Initializes a new instance of the WeekRangeSettings class.
        /// </summary>
        public WeekRangeSettings()
        {
            // Gives each instance its own style objects. The registered defaults are null, and the
            // getters below would otherwise return null until assigned.
            SetValue(CellSettingsProperty, new CellSettings());
            SetValue(CalendarStyleProperty, new CalendarStyle());
            SetValue(HeaderStyleProperty, new CalendarStyle());
            SetValue(SubHeaderStyleProperty, new CalendarStyle());
            SetValue(WeekHeaderStyleProperty, new CalendarStyle());
            SetValue(SelectedElementsStyleProperty, new CalendarStyle());
            SetValue(SelectedElementsHeaderStyleProperty, new CalendarStyle());
        }

		#region Style

        /// <summary>
        /// Identifies the CalendarStyleProperty.
        /// </summary>
        public static readonly DependencyProperty CalendarStyleProperty =
            DependencyProperty.Register("CalendarStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the HeaderStyleProperty.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty =
            DependencyProperty.Register("HeaderStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the SubHeaderStyleProperty.
		/// </summary>
		public static readonly DependencyProperty SubHeaderStyleProperty =
            DependencyProperty.Register("SubHeaderStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the CellSettingsProperty.
		/// </summary>
		public static readonly DependencyProperty CellSettingsProperty =
            DependencyProperty.Register("CellSettings", typeof(CellSettings), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the SelectedElementsStyleProperty.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsStyleProperty =
            DependencyProperty.Register("SelectedElementsStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the SelectedElementsHeaderStyleProperty.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsHeaderStyleProperty =
            DependencyProperty.Register("SelectedElementsHeaderStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnCompositePropertyChanged));

        /// <summary>
        /// Gets or sets the cell settings.
        /// </summary>
        public CellSettings CellSettings
        {
            // Reads null if a caller assigns null; the constructor only supplies the initial
            // instance.
            get { return (CellSettings)GetValue(CellSettingsProperty); }
            set { SetValue(CellSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the body style of the calendar.
        /// </summary>
        public CalendarStyle CalendarStyle
        {
            get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
            set { SetValue(CalendarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the header displayed between the week headers and the calendar body.
        /// </summary>
        public CalendarStyle HeaderStyle
        {
            get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the header displayed between the day names header and the calendar body.
        /// </summary>
        public CalendarStyle SubHeaderStyle
        {
            get { return (CalendarStyle)GetValue(SubHeaderStyleProperty); }
            set { SetValue(SubHeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the selected ranges.
        /// </summary>
        public CalendarStyle SelectedElementsStyle
        {
            get { return (CalendarStyle)GetValue(SelectedElementsStyleProperty); }
            set { SetValue(SelectedElementsStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the headers of selected ranges.
        /// </summary>
        public CalendarStyle SelectedElementsHeaderStyle
        {
            get { return (CalendarStyle)GetValue(SelectedElementsHeaderStyleProperty); }
            set { SetValue(SelectedElementsHeaderStyleProperty, value); }
        }

        #endregion

		#region Headers

		/// <summary>
		/// Identifies the RangeHeaderStyleProperty.
		/// </summary>
        internal static readonly DependencyProperty RangeHeaderStyleProperty =
            DependencyProperty.Register("HeaderPosition", typeof(WeekRangeHeaderStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(WeekRangeHeaderStyle.None, OnPropertyChanged));

		/// <summary>
		/// Identifies the ShowDayOfWeekProperty.
		/// </summary>
		public static readonly DependencyProperty ShowDayOfWeekProperty =
            DependencyProperty.Register("ShowDayOfWeek", typeof(bool), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(false, OnPropertyChanged));

		/// <summary>
        /// Gets or sets the headers position.
		/// </summary>
        internal WeekRangeHeaderStyle RangeHeaderStyle
		{
            // Defaults to WeekRangeHeaderStyle.None.
            get { return (WeekRangeHeaderStyle)GetValue(RangeHeaderStyleProperty); }
            set { SetValue(RangeHeaderStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether to show day of week.
		/// </summary>
		public bool ShowDayOfWeek
		{
			// Defaults to false.
			get { return (bool)GetValue(ShowDayOfWeekProperty); }
			set { SetValue(ShowDayOfWeekProperty, value); }
		}

		#endregion
		
		#region Month colors
		/// <summary>
		/// Identifies the OddMonthsBrushProperty.
		/// </summary>
		public static readonly DependencyProperty OddMonthsBrushProperty =
			DependencyProperty.Register("OddMonthsBrush", typeof(Brush), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(null, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the EvenMonthsBrushProperty.
		/// </summary>
		public static readonly DependencyProperty EvenMonthsBrushProperty =
			DependencyProperty.Register("EvenMonthsBrush", typeof(Brush), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(null, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Gets or sets the brush for odd months
		/// </summary>
		public Brush OddMonthsBrush
		{
			// Default null. Changing either month brush requests a full update
			// (UpdateType.UpdateAll), unlike most header settings here.
			get { return (Brush)GetValue(OddMonthsBrushProperty); }
			set { SetValue(OddMonthsBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush for even months
		/// </summary>
		public Brush EvenMonthsBrush
		{
			get { return (Brush)GetValue(EvenMonthsBrushProperty); }
			set { SetValue(EvenMonthsBrushProperty, value); }
		}
		#endregion

		#region Headers

		/// <summary>
		/// Identifies the TimePeriodHeaderHeightProperty.
		/// </summary>
		public static readonly DependencyProperty TimePeriodHeaderHeightProperty =
            DependencyProperty.Register("TimePeriodHeaderHeight", typeof(int), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(0, OnPropertyChanged));

		/// <summary>
        /// Gets or sets the height of the time period headers.
		/// </summary>
		/// <remarks>Set this to 0 to make calendar calculate the height of the headers automatically based on
		/// its available height.</remarks>
		public int TimePeriodHeaderHeight
		{
			// Default 0, the automatic-height value.
			get { return (int)GetValue(TimePeriodHeaderHeightProperty); }
			set { SetValue(TimePeriodHeaderHeightProperty, value); }
		}

		/// <summary>
		/// Identifies the ReferenceHeaderHeightProperty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ReferenceHeaderHeightProperty =
            DependencyProperty.Register("ReferenceHeaderHeight", typeof(int), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(0, OnPropertyChanged));

		/// <summary>
		/// Identifies the DayNamesHeaderHeightProperty.
		/// </summary>
		public static readonly DependencyProperty DayNamesHeaderHeightProperty =
            DependencyProperty.Register("DayNamesHeaderHeight", typeof(int), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(0, OnPropertyChanged));

        /// <summary>
		/// Set this to 0 to make calendar calculate the height of the headers automatically based on
		/// its available height.
		/// </summary>
        internal int ReferenceHeaderHeight
        {
            // Internal accessor for a public property hidden from the editor. 0 is the default and
            // the automatic value.
            get { return (int)GetValue(ReferenceHeaderHeightProperty); }
            set { SetValue(ReferenceHeaderHeightProperty, value); }
        }

        /// <summary>
		/// Gets or sets the height of the day names header.
		/// </summary>
		/// <remarks>Set this to 0 to make calendar calculate the height of the headers automatically based on
		/// its available height.</remarks>
		public int DayNamesHeaderHeight
		{
			// Default 0, the automatic-height value.
			get { return (int)GetValue(DayNamesHeaderHeightProperty); }
			set { SetValue(DayNamesHeaderHeightProperty, value); }
		}
        #endregion

		#region View style
		/// <summary>
		/// Identifies the VisibleRowsProperty.
		/// </summary>
		public static readonly DependencyProperty VisibleRowsProperty =
            DependencyProperty.Register("VisibleRows", typeof(int), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(0, OnVisibleRowsPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the GroupWeekendsProperty.
		/// </summary>
		public static readonly DependencyProperty GroupWeekendsProperty =
            DependencyProperty.Register("GroupWeekends", typeof(bool), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(false, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the ViewStyleProperty.
		/// </summary>
		public static readonly DependencyProperty ViewStyleProperty =
            DependencyProperty.Register("ViewStyle", typeof(WeekRangeViewStyle), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(WeekRangeViewStyle.WeekPerRow, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Gets or sets the number of visible rows.
		/// </summary>
        /// <remarks>Only the value of this property is used when ViewStyle is set to WeekRangeViewStyle.WeekPerRow.</remarks>
		public int VisibleRows
		{
			// Values below 1 are raised to 1 by OnVisibleRowsPropertyChanged. The registered
			// default 0 never passes through that callback, so this reads 0 until something
			// assigns a value.
			get { return (int)GetValue(VisibleRowsProperty); }
			set { SetValue(VisibleRowsProperty, value); }
		}

        /// <summary>
        /// Gets the effective number of visible rows.
        /// </summary>
        internal int EffectiveVisibleRows
        {
            get
            {
                // Only WeekPerRow honours VisibleRows. Every other view style reports a fixed 3
                // rows whatever VisibleRows holds, e.g. VisibleRows 6 with another style still
                // gives 3.
                if (ViewStyle == WeekRangeViewStyle.WeekPerRow)
                    return VisibleRows < 1 ? 1 : VisibleRows;
                return 3;
            }
        }

        /// <summary>
        /// Gets or sets whether to group weekends into one column.
        /// </summary>
        /// <remarks>Only the value of this property is used when ViewStyle is set to WeekRangeViewStyle.WeekPerRow.</remarks>
		public bool GroupWeekends
		{
			// Default false. Read EffectiveGroupWeekends for the value that applies to the current
			// view style.
			get { return (bool)GetValue(GroupWeekendsProperty); }
			set { SetValue(GroupWeekendsProperty, value); }
		}

        /// <summary>
        /// Gets whether weekends are effectively grouped into one column.
        /// </summary>
        internal bool EffectiveGroupWeekends
        {
            get
            {
                // Only WeekPerRow honours GroupWeekends. Every other view style always groups
                // weekends, even when GroupWeekends is false.
                if (ViewStyle == WeekRangeViewStyle.WeekPerRow)
                    return GroupWeekends;
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the view style.
        /// </summary>
        public WeekRangeViewStyle ViewStyle
        {
            // Default WeekPerRow. Changing it also changes EffectiveVisibleRows and
            // EffectiveGroupWeekends, and requests a full update.
            get { return (WeekRangeViewStyle)GetValue(ViewStyleProperty); }
            set { SetValue(ViewStyleProperty, value); }
        }

        #endregion

		#region Formatting
		/// <summary>
		/// Identifies the TitleFormatProperty.
		/// </summary>
		public static readonly DependencyProperty TitleFormatProperty =
            DependencyProperty.Register("TitleFormat", typeof(string), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnPropertyChanged));

		/// <summary>
		/// Identifies the TitleSeparatorProperty.
		/// </summary>
		public static readonly DependencyProperty TitleSeparatorProperty =
            DependencyProperty.Register("TitleSeparator", typeof(string), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnPropertyChanged));

		/// <summary>
		/// Identifies the GroupWeekendsTitleSeparatorProperty.
		/// </summary>
        public static readonly DependencyProperty GroupWeekendsTitleSeparatorProperty =
            DependencyProperty.Register("GroupWeekendsTitleSeparator", typeof(string), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(null, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Gets or sets the format of the time period header tooltips.
		/// </summary>
		public string TitleFormat
		{
			// Default null.
			get { return (string)GetValue(TitleFormatProperty); }
			set { SetValue(TitleFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the separator between week days when GroupDays is set to true.
		/// </summary>
		public string TitleSeparator
		{
			// Default null. Changes take the ordinary update path, unlike
			// GroupWeekendsTitleSeparator.
			get { return (string)GetValue(TitleSeparatorProperty); }
			set { SetValue(TitleSeparatorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the separator between Saturday and Sunday when GroupWeekends is set to true.
		/// </summary>
        public string GroupWeekendsTitleSeparator
		{
			// Default null. Changing it requests a full update (UpdateType.UpdateAll).
			get { return (string)GetValue(GroupWeekendsTitleSeparatorProperty); }
			set { SetValue(GroupWeekendsTitleSeparatorProperty, value); }
		}

		/// <summary>
		/// Identifies the DayOfWeekFormatProperty.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekFormatProperty =
            DependencyProperty.Register("DayOfWeekFormat", typeof(DayOfWeekFormat), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(DayOfWeekFormat.SingleLetter, OnPropertyChanged));

		/// <summary>
		/// Gets or sets the format of the day of week names.
		/// </summary>
		public DayOfWeekFormat DayOfWeekFormat
		{
			// Defaults to DayOfWeekFormat.SingleLetter.
			get { return (DayOfWeekFormat)GetValue(DayOfWeekFormatProperty); }
			set { SetValue(DayOfWeekFormatProperty, value); }
		}

        /// <summary>
        /// Identifies the VisibleColumnsProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty VisibleColumnsProperty =
            DependencyProperty.Register("VisibleColumns", typeof(int), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateAll));

        /// <summary>
        /// Gets or sets the number of visible columns.
        /// </summary>
        internal int VisibleColumns
        {
            // Internal accessor for a public property hidden from the editor. Default 0; changing
            // it requests a full update.
            get { return (int)GetValue(VisibleColumnsProperty); }
            set { SetValue(VisibleColumnsProperty, value); }
        }

		/// <summary>
		/// Gets or sets whether the week header should be visible.
		/// </summary>
		public MonthWeekHeaderStyle WeekHeaderPosition
		{
			// Despite the summary, this is a MonthWeekHeaderStyle value rather than a flag; it
			// defaults to MonthWeekHeaderStyle.None.
			get { return (MonthWeekHeaderStyle)GetValue(WeekHeaderPositionProperty); }
			set { SetValue(WeekHeaderPositionProperty, value); }
		}

		/// <summary>
		/// Identifies the WeekHeaderPositionProperty.
		/// </summary>
		public static readonly DependencyProperty WeekHeaderPositionProperty =
			DependencyProperty.Register("WeekHeaderPosition", typeof(MonthWeekHeaderStyle), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(MonthWeekHeaderStyle.None, OnPropertyChanged));

		/// <summary>
		/// Gets or sets the style of the week header.
		/// </summary>
		public CalendarStyle WeekHeaderStyle
		{
			// Starts as the instance created in the constructor, not the null registered default.
			get { return (CalendarStyle)GetValue(WeekHeaderStyleProperty); }
			set { SetValue(WeekHeaderStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the WeekHeaderStyleProperty.
		/// </summary>
		public static readonly DependencyProperty WeekHeaderStyleProperty =
			DependencyProperty.Register("WeekHeaderStyle", typeof(CalendarStyle), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the WeekNumbersHeaderWidthProperty.
		/// </summary>
		public static readonly DependencyProperty WeekNumbersHeaderWidthProperty =
			DependencyProperty.Register("WeekNumbersHeaderWidth", typeof(int), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged));

		/// <summary>
		/// Gets or sets the width of the week header.
		/// </summary>
		/// <remarks>Set this to 0 to make calendar calculate the width of the headers automatically based on
		/// its available width.</remarks>
		public int WeekNumbersHeaderWidth
		{
			// Default 0, the automatic-width value.
			get { return (int)GetValue(WeekNumbersHeaderWidthProperty); }
			set { SetValue(WeekNumbersHeaderWidthProperty, value); }
		}

        /// <summary>
		/// Identifies the WeekHeaderFormatProperty.
		/// </summary>
		public static readonly DependencyProperty WeekHeaderFormatProperty =
			DependencyProperty.Register("WeekHeaderFormat", typeof(string), typeof(WeekRangeSettings),
				new UpdateTypeMetadata(null, OnPropertyChanged));

		/// <summary>
		/// Gets or sets the week header format.
		/// </summary>
		public string WeekHeaderFormat
		{
			// Default null.
			get { return (string)GetValue(WeekHeaderFormatProperty); }
			set { SetValue(WeekHeaderFormatProperty, value); }
		}

        /// <summary>
        /// Identifies the RotateWeekHeaderTextsProperty.
        /// </summary>
        public static readonly DependencyProperty RotateWeekHeaderTextsProperty =
            DependencyProperty.Register("RotateWeekHeaderTexts", typeof(bool), typeof(WeekRangeSettings),
                new UpdateTypeMetadata(false, OnPropertyChanged, UpdateType.UpdateAll));

        /// <summary>
        /// Gets or sets whether to render the week headers texts tilted at -90 degree angle.
        /// </summary>
        public bool RotateWeekHeaderTexts
        {
            // Default false. Changing it requests a full update.
            get { return (bool)GetValue(RotateWeekHeaderTextsProperty); }
            set { SetValue(RotateWeekHeaderTextsProperty, value); }
        }
		#endregion

        /// <summary>
        /// Raises VisibleRows values below 1 to 1. Assigning 1 here re-enters this handler, which
        /// forwards the change to 1. The outer call then forwards the original change, so
        /// OnPropertyChanged runs twice, and its e.NewValue still holds the rejected value, e.g. 0
        /// or -5.
        /// </summary>
        internal static void OnVisibleRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is always a WeekRangeSettings here, because this callback is registered only for
            // VisibleRowsProperty on this type.
            if ((d as WeekRangeSettings).VisibleRows < 1)
                (d as WeekRangeSettings).VisibleRows = 1;

            OnPropertyChanged(d, e);
        }
    }
}
