using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Defines the settings of the month range view: the number of months, how many are shown in a
	/// row and in view, their spacing, title and header.
	/// </summary>
	public class MonthRangeSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the MonthRangeSettings class. The styles are coerced here so that
		/// each instance has style objects of its own from the start.
		/// </summary>
		public MonthRangeSettings()
		{
			CoerceValue(CalendarStyleProperty);
			CoerceValue(HeaderStyleProperty);
		}

		/// <summary>
		/// Identifies the CalendarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle", typeof(CalendarStyle), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the HeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyProperty.Register("HeaderStyle", typeof(CalendarStyle), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the HeaderHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderHeightProperty =
			DependencyProperty.Register("HeaderHeight", typeof(int), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(28, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the HeaderStyles dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStylesProperty =
			DependencyProperty.Register("HeaderStyles", typeof(MonthRangeHeaderStyles), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the MonthSpacing dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthSpacingProperty =
			DependencyProperty.Register("MonthSpacing", typeof(Thickness), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(new Thickness(-1), OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the MonthsPerRow dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthsPerRowProperty =
			DependencyProperty.Register("MonthsPerRow", typeof(int), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(2, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the NumberOfMonths dependency property.
		/// </summary>
		public static readonly DependencyProperty NumberOfMonthsProperty =
			DependencyProperty.Register("NumberOfMonths", typeof(int), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(4, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ScrollInterval dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollIntervalProperty =
			DependencyProperty.Register("ScrollInterval", typeof(int), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(4, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the TitleFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFormatProperty =
			DependencyProperty.Register("TitleFormat", typeof(string), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata("MMMM yyyy", OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the TitleSeparator dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleSeparatorProperty =
			DependencyProperty.Register("TitleSeparator", typeof(string), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(" - ", OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the VisibleRows dependency property.
		/// </summary>
		public static readonly DependencyProperty VisibleRowsProperty =
			DependencyProperty.Register("VisibleRows", typeof(int), typeof(MonthRangeSettings),
				new CalendarPropertyMetadata(2, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the style of the month range view.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the view's header.
		/// </summary>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the view's header.
		/// </summary>
		public int HeaderHeight
		{
			get { return (int)GetValue(HeaderHeightProperty); }
			set { SetValue(HeaderHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets which parts the view's header shows.
		/// </summary>
		public MonthRangeHeaderStyles HeaderStyles
		{
			get { return (MonthRangeHeaderStyles)GetValue(HeaderStylesProperty); }
			set { SetValue(HeaderStylesProperty, value); }
		}

		/// <summary>
		/// Gets or sets the space around each month.
		/// </summary>
		public Thickness MonthSpacing
		{
			get { return (Thickness)GetValue(MonthSpacingProperty); }
			set { SetValue(MonthSpacingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of months in a row.
		/// </summary>
		public int MonthsPerRow
		{
			get { return (int)GetValue(MonthsPerRowProperty); }
			set { SetValue(MonthsPerRowProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of months shown.
		/// </summary>
		public int NumberOfMonths
		{
			get { return (int)GetValue(NumberOfMonthsProperty); }
			set { SetValue(NumberOfMonthsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of months scrolled at once.
		/// </summary>
		public int ScrollInterval
		{
			get { return (int)GetValue(ScrollIntervalProperty); }
			set { SetValue(ScrollIntervalProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the dates in the title.
		/// </summary>
		public string TitleFormat
		{
			get { return (string)GetValue(TitleFormatProperty); }
			set { SetValue(TitleFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text between the first and last date of the title.
		/// </summary>
		public string TitleSeparator
		{
			get { return (string)GetValue(TitleSeparatorProperty); }
			set { SetValue(TitleSeparatorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of rows of months in view.
		/// </summary>
		public int VisibleRows
		{
			get { return (int)GetValue(VisibleRowsProperty); }
			set { SetValue(VisibleRowsProperty, value); }
		}
	}
}
