using System.Windows;
using System.Windows.Media;

using IxvoTran.Common;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Holds the currently used settings of a calendar cell.
	/// </summary>
	public class CellSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the CellSettings class.
		/// </summary>
		public CellSettings()
		{
			// Coercing both style properties at construction lets CoerceStyle supply a value
			// before any style is set, so CopyFrom can dereference them.
			CoerceValue( CalendarStyleProperty );
			CoerceValue( HeaderStyleProperty );
		}

		/// <summary>
		/// The source must be a CellSettings; any other CalendarSettings makes the cast yield null
		/// and the style copy throws.
		/// </summary>
		internal override void CopyFrom( CalendarSettings source )
		{
			base.CopyFrom( source );

			var cs = source as CellSettings;
			// Only the inner Style is copied, so this instance keeps its own CalendarStyle objects
			// rather than sharing the source's.
			CalendarStyle.Style = cs.CalendarStyle.Style;
			HeaderStyle.Style = cs.HeaderStyle.Style;
		}

		/// <summary>
		/// The <see cref="CalendarStyle"/> class contains the style settings of a calendar cell.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue( CalendarStyleProperty, value ); }
		}

		/// <summary>
		/// Style changes go through StyleChanged and CoerceStyle rather than the plain
		/// PropertyChanged used by the scalar settings below.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register( "CalendarStyle", typeof(CalendarStyle), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.StyleChanged, CalendarSettings.CoerceStyle, MetadataFlags.Local) );



		/// <summary>
		/// The <see cref="CalendarStyle"/> class contains the style settings of the header of a calendar cell.
		/// </summary>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
			set { SetValue( HeaderStyleProperty, value ); }
		}

		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyProperty.Register( "HeaderStyle", typeof(CalendarStyle), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.StyleChanged, CalendarSettings.CoerceStyle, MetadataFlags.Local) );


		/// <summary>
		/// Gets or sets the position of the header in a calendar cell.
		/// </summary>
		public Position HeaderPosition
		{
			get { return (Position)GetValue(HeaderPositionProperty); }
			set { SetValue(HeaderPositionProperty, value); }
		}

		/// <summary>
		/// Defaults to Position.None; HeaderSize is only meaningful when this is left or right.
		/// </summary>
		public static readonly DependencyProperty HeaderPositionProperty =
			DependencyProperty.Register("HeaderPosition", typeof(Position), typeof(CellSettings),
			new CalendarPropertyMetadata(Position.None, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets the width of the header, in case it is positioned on the left or on the right.
		/// </summary>
		public int HeaderSize
		{
			get { return (int)GetValue(HeaderSizeProperty); }
			set { SetValue(HeaderSizeProperty, value); }
		}
		
		/// <summary>
		/// Defaults to 0, in the same units as the rest of the cell layout.
		/// </summary>
		public static readonly DependencyProperty HeaderSizeProperty =
			DependencyProperty.Register("HeaderSize", typeof(int), typeof(CellSettings),
			new CalendarPropertyMetadata(0, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets a value indicating whether the todays date should be highlighted.
		/// </summary>
		public bool ShowToday
		{
			get { return (bool)GetValue(ShowTodayProperty); }
			set { SetValue(ShowTodayProperty, value); }
		}

		/// <summary>
		/// Unlike the other cell settings, this one is registered without MetadataFlags.Local.
		/// </summary>
		public static readonly DependencyProperty ShowTodayProperty =
			DependencyProperty.Register("ShowToday", typeof(bool), typeof(CellSettings),
			new CalendarPropertyMetadata(false, CalendarSettings.PropertyChanged));


		/// <summary>
		/// Gets or sets the format string used to print dates in other months than the first one.
		/// </summary>
		public string GeneralFormat
		{
			get { return (string)GetValue(GeneralFormatProperty); }
			set { SetValue(GeneralFormatProperty, value); }
		}

		/// <summary>
		/// A null format, the default, leaves the choice of format to the code that prints the
		/// date.
		/// </summary>
		public static readonly DependencyProperty GeneralFormatProperty =
			DependencyProperty.Register("GeneralFormat", typeof(string), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets the format string used to print the first day of every month.
		/// </summary>
		public string FirstDayOfMonthFormat
		{
			get { return (string)GetValue(FirstDayOfMonthFormatProperty); }
			set { SetValue(FirstDayOfMonthFormatProperty, value); }
		}

		public static readonly DependencyProperty FirstDayOfMonthFormatProperty =
			DependencyProperty.Register("FirstDayOfMonthFormat", typeof(string), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets the format string used to print the first day of every year.
		/// </summary>
		public string FirstDayOfYearFormat
		{
			get { return (string)GetValue(FirstDayOfYearFormatProperty); }
			set { SetValue(FirstDayOfYearFormatProperty, value); }
		}

		public static readonly DependencyProperty FirstDayOfYearFormatProperty =
			DependencyProperty.Register("FirstDayOfYearFormat", typeof(string), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Registered like the other header settings, local and raising PropertyChanged; defaults
		/// to false.
		/// </summary>
		public bool RotateHeader
		{
			get { return (bool)GetValue(RotateHeaderProperty); }
			set { SetValue(RotateHeaderProperty, value); }
		}

		public static readonly DependencyProperty RotateHeaderProperty =
			DependencyProperty.Register("RotateHeader", typeof(bool), typeof(CellSettings),
			new CalendarPropertyMetadata(false, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets the brush used to colorize today number.
		/// </summary>
		public Brush TodayBrush
		{
			get { return (Brush)GetValue(TodayBrushProperty); }
			set { SetValue(TodayBrushProperty, value); }
		}

		/// <summary>
		/// A null brush, the default, means no dedicated brush has been set for today's number.
		/// </summary>
		public static readonly DependencyProperty TodayBrushProperty =
			DependencyProperty.Register("TodayBrush", typeof(Brush), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.PropertyChanged, MetadataFlags.Local));


		/// <summary>
		/// Gets or sets the brush used to colorize today's background.
		/// </summary>
		public Brush TodayFillBrush
		{
			get { return (Brush)GetValue(TodayFillBrushProperty); }
			set { SetValue(TodayFillBrushProperty, value); }
		}

		public static readonly DependencyProperty TodayFillBrushProperty =
			DependencyProperty.Register("TodayFillBrush", typeof(Brush), typeof(CellSettings),
			new CalendarPropertyMetadata(null, CalendarSettings.PropertyChanged, MetadataFlags.Local));
	}
}
