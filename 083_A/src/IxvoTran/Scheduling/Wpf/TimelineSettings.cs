using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Describes settings of timeline visual calendars.
	/// </summary>
	public sealed class TimelineSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineSettings" /> class.
		/// </summary>
		public TimelineSettings()
			: base()
		{
			// trigger initial coercion of the property values
			CoerceValue(CalendarStyleProperty);
		}

		/// <summary>
		/// Copies the settings of a visual calendar.
		/// </summary>
		internal override void CopyFrom(CalendarSettings source)
		{
			base.CopyFrom(source);

			// source must be a TimelineSettings, or src is null and the next line throws.
			var src = source as TimelineSettings;
			// Only the Style value is copied into this instance's own CalendarStyle object. The
			// two calendars keep separate CalendarStyle objects.
			CalendarStyle.Style = src.CalendarStyle.Style;
		}

		/// <summary>
		/// Gets or sets the style of the visual calendar.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}

		/// <summary>
		/// The default is null, so the constructor's CoerceValue call lets CoerceCalendarStyle
		/// supply the starting value.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty = DependencyProperty.Register(
			"CalendarStyle",
			typeof(CalendarStyle),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				null,
				CalendarSettings.HandleCalendarStyleChanged,
				CalendarSettings.CoerceCalendarStyle));

		/// <summary>
		/// Gets or sets the unit of time between two adjacent segments or columns.
		/// </summary>
		public TimeUnit Unit
		{
			get { return (TimeUnit)GetValue(UnitProperty); }
			set { SetValue(UnitProperty, value); }
		}

		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
			"Unit",
			typeof(TimeUnit),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				TimeUnit.Second,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the number of segments or columns to
		/// group into a single logical column.
		/// </summary>
		public int UnitCount
		{
			get { return (int)GetValue(UnitCountProperty); }
			set { SetValue(UnitCountProperty, value); }
		}

		public static readonly DependencyProperty UnitCountProperty = DependencyProperty.Register(
			"UnitCount",
			typeof(int),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				0,
				EnsureUnitCount,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// This runs only when the value changes, so the default of 0 is never raised. UnitCount
		/// reads 0 until it is first set.
		/// </summary>
		internal static void EnsureUnitCount(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// d must be a TimelineSettings; this callback is registered only on UnitCountProperty
			// of this class.
			var source = d as TimelineSettings;
			// Values below 1 are replaced by 1. The assignment re-enters this callback with 1, so
			// HandledSettingsChanged runs twice. For example, setting -3 notifies once for 1 and
			// once more for -3.
			if (source.UnitCount < 1)
				source.UnitCount = 1;
			CalendarSettings.HandledSettingsChanged(d, e);
		}

		/// <summary>
		/// Gets or sets the format of the text in the segments.
		/// </summary>
		/// <remarks>
		/// Consult the DateTime class documentation to see the supported formats.
		/// </remarks>
		public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

		/// <summary>
		/// With the null default, Format holds no format string until one is set.
		/// </summary>
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
			"Format",
			typeof(string),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				null,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the dimension of the segments along the time axis
		/// of the calendar.
		/// </summary>
		public int Size
		{
			get { return (int)GetValue(SizeProperty); }
			set { SetValue(SizeProperty, value); }
		}

		/// <summary>
		/// There is no coercion here, so 0 and negative sizes are stored as given.
		/// </summary>
		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
			"Size",
			typeof(int),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				0,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets a value indicating whether the current time is visualized on the calendar.
		/// </summary>
		public bool ShowCurrentTime
		{
			get { return (bool)GetValue(ShowCurrentTimeProperty); }
			set { SetValue(ShowCurrentTimeProperty, value); }
		}

		public static readonly DependencyProperty ShowCurrentTimeProperty = DependencyProperty.Register(
			"ShowCurrentTime",
			typeof(bool),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				false,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the brush used to visualize the current time if
		/// <see cref="ShowCurrentTime" /> is true.
		/// </summary>
		public System.Windows.Media.Brush NowBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(NowBrushProperty); }
			set { SetValue(NowBrushProperty, value); }
		}

		private static Color defaultNowColor = Colors.Orange;
		private static Brush defaultNowBrush = Brushes.Orange;

		/// <summary>
		/// This must stay below defaultNowBrush for the same reason: static fields are initialized
		/// in text order.
		/// </summary>
		public static readonly DependencyProperty NowBrushProperty = DependencyProperty.Register(
			"NowBrush",
			typeof(System.Windows.Media.Brush),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				defaultNowBrush,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the fill brush used to visualize the current time if
		/// <see cref="ShowCurrentTime" /> is true.
		/// </summary>
		public System.Windows.Media.Brush NowFillBrush
		{
			get { return (System.Windows.Media.Brush)GetValue(NowFillBrushProperty); }
			set { SetValue(NowFillBrushProperty, value); }
		}

		/// <summary>
		/// Static field initializers run in text order, so defaultNowColor must stay above this
		/// line. The gradient goes from fully transparent to an alpha of 130 out of 255 (about 51%
		/// opaque) in the same colour as the now brush.
		/// </summary>
		private static Brush defaultNowFillBrush = ControlExtensions.
			CreateTwoColorBrush(
				Color.FromArgb(0, defaultNowColor.R, defaultNowColor.G, defaultNowColor.B),
				Color.FromArgb(130, defaultNowColor.R, defaultNowColor.G, defaultNowColor.B),
				90);

		/// <summary>
		/// This registration must stay below defaultNowFillBrush; registered earlier, it would take
		/// a null default.
		/// </summary>
		public static readonly DependencyProperty NowFillBrushProperty = DependencyProperty.Register(
			"NowFillBrush",
			typeof(System.Windows.Media.Brush),
			typeof(TimelineSettings),
			new CalendarPropertyMetadata(
				defaultNowFillBrush,
				CalendarSettings.HandledSettingsChanged,
				MetadataFlags.AffectsLayout));
	}
}
