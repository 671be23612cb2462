/*
 * Turns a two-element time range into the values one tick of a timeline shows, using the settings
 * of its parent TimelineControl: an hour-tick margin, hour and minute labels, a full text and a
 * line brush. UpdateTick does all the work, and its valType argument picks which of these groups
 * to recompute. Any change to Time runs a full update through OnTimeChanged. From construction
 * until Loaded fires, BeginEdit makes every update a no-op; clearing it then runs one full update.
 * FirstTick is set from outside and only changes which AM/PM designator the minute label gets.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Presenter for timelines.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(
		System.ComponentModel.EditorBrowsableState.Never)]
	public class TimelinePresenter : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the TimelinePresenter class.
		/// </summary>
		public TimelinePresenter(TimelineControl control)
		{
			DefaultStyleKey = typeof(TimelinePresenter);
			ParentControl = control;

			// This setter already calls UpdateTick(0), but it returns at once because the flag is
			// set. Until Loaded, a Time change stores the value without computing anything.
			this.BeginEdit = true;

			this.Loaded += new RoutedEventHandler(OnTimelinePresenterLoaded);
		}

		void OnTimelinePresenterLoaded(object sender, RoutedEventArgs e)
		{
			// Clearing the flag runs UpdateTick(0) through the setter, so a Time assigned before
			// loading is applied now.
			this.BeginEdit = false;
		}

		/// <summary>
		/// Identifies the Time property.
		/// </summary>
		public static readonly DependencyProperty TimeProperty =
			DependencyProperty.Register("Time",
				typeof(DateTime[]), typeof(TimelinePresenter),
				new PropertyMetadata(new DateTime[2],
					OnTimeChanged));

		/// <summary>
		/// Identifies the HourTickMargin property.
		/// </summary>
		public static readonly DependencyProperty HourTickMarginProperty =
			DependencyProperty.Register("HourTickMargin",
				typeof(Thickness), typeof(TimelinePresenter),
				new PropertyMetadata(default(Thickness)));

		/// <summary>
		/// Identifies the LongLineBrush property.
		/// </summary>
		public static readonly DependencyProperty LongLineBrushProperty =
			DependencyProperty.Register("LongLineBrush",
				typeof(Brush), typeof(TimelinePresenter),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the MinuteText property.
		/// </summary>
		public static readonly DependencyProperty MinuteTextProperty =
			DependencyProperty.Register("MinuteText",
				typeof(string), typeof(TimelinePresenter),
				new PropertyMetadata(""));

		/// <summary>
		/// Identifies the HourText property.
		/// </summary>
		public static readonly DependencyProperty HourTextProperty =
			DependencyProperty.Register("HourText",
				typeof(string), typeof(TimelinePresenter),
				new PropertyMetadata(""));

		/// <summary>
		/// Identifies the FullText property.
		/// </summary>
		public static readonly DependencyProperty FullTextProperty =
			DependencyProperty.Register("FullText",
				typeof(string), typeof(TimelinePresenter),
				new PropertyMetadata(""));

		/// <summary>
		/// Identifies the ParentControl property.
		/// </summary>
		public static readonly DependencyProperty ParentControlProperty =
			DependencyProperty.Register("ParentControl",
				typeof(TimelineControl), typeof(TimelinePresenter),
				null);

		/// <summary>
		/// valType 0 updates everything, 1 only HourTickMargin, 2 only the texts, and 3 only
		/// LongLineBrush. Time must hold at least two entries (start, end) and ParentControl must
		/// be set. Nothing happens while the parent has no actual width or height.
		/// </summary>
		internal void UpdateTick(int valType)
		{
			if (!BeginEdit)
			{
				if (ParentControl.ActualWidth > 0)
				{
					if (ParentControl.ActualHeight > 0)
					{
						if (valType == 0 || valType == 1)
						{
							// Cuts Time[0] down to its whole hour, then adds 30 minutes: for a
							// start of 09:10 the mark is 09:30.
							DateTime hourTick =
								new DateTime(Time[0].Year, Time[0].Month, Time[0].Day, Time[0].Hour, 0, 0) +
								TimeSpan.FromMinutes(30);

							// The mark must lie in [Time[0], Time[1]), which also guarantees span
							// > 0 below. When it falls outside, HourTickMargin keeps its previous
							// value.
							if (hourTick >= Time[0] && hourTick < Time[1])
							{
								// A negative TickSize is clamped to 0, giving a zero-size offset.
								double tickSize = Math.Max(ParentControl.TickSize, 0);

								// Example: TickSize 40 with 09:15–10:15 gives a span of 60
								// minutes. The 09:30 mark is 15 minutes in, so pixelOffset is 10
								// and dist is 20. Horizontal then yields top −10 and bottom 10.
								double span = (Time[1] - Time[0]).Ticks;
								double toPixel = tickSize / span;

								double hourTickOffset = (hourTick - Time[0]).Ticks;
								double pixelOffset = hourTickOffset * toPixel;

								double dist = tickSize / 2;

								// Horizontal timelines shift the tick on the vertical axis
								// (top/bottom); vertical ones shift it left/right.
								if (ParentControl.Orientation == Orientation.Horizontal)
								{
									HourTickMargin = new Thickness(
										0, -dist + pixelOffset, 0, dist - pixelOffset);
								}
								else if (ParentControl.Orientation == Orientation.Vertical)
								{
									HourTickMargin = new Thickness(
										-dist + pixelOffset, 0, dist - pixelOffset, 0);
								}
							}
						}

						if (valType == 0 || valType == 2)
						{
							// "hh" is the 12-hour clock and "HH" the 24-hour clock. Formatting a
							// year-1 date that carries only the hour keeps the minutes out of the
							// string.
							string hDir = "hh";
							if (!ParentControl.TwelveHoursFormat)
								hDir = "HH";

							HourText = new DateTime(1, 1, 1, Time[0].Hour, 0, 0)
								.ToString(hDir, ParentControl.FormatInfo).Trim();

							int actMin = Time[0].Minute;

							bool _do = false;
							string forHour = "";

							// With ShowAM, a designator takes the place of minutes. The first tick
							// always gets AM or PM, chosen by Time[0]'s hour. Other ticks get PM
							// only when the range spans noon (start ≤ 12:00 < end), e.g.
							// 11:30–12:30. They get AM only when Time[0] is exactly midnight of
							// its own date.
							if (ParentControl.ShowAM)
							{
								DateTime midday = new DateTime(Time[0].Date.Year, Time[0].Date.Month, Time[0].Date.Day, 12, 0, 0);
								DateTime end = new DateTime(Time[0].Date.Year, Time[0].Date.Month, Time[0].Date.Day, 0, 0, 0);

								if (FirstTick)
								{
									if (Time[0].Hour >= 12)
									{
										forHour = ParentControl.FormatInfo.PMDesignator;
									}
									else
									{
										forHour = ParentControl.FormatInfo.AMDesignator;
									}
								}
								else
								{
									if (Time[0] <= midday && Time[1] > midday)
									{
										forHour += ParentControl.FormatInfo.PMDesignator;
									}
									else if (Time[0] <= end && Time[1] >= end)
									{
										forHour += ParentControl.FormatInfo.AMDesignator;
									}
								}
								// If no designator was picked, the label falls back to the minute
								// logic below.
								if (forHour.Length != 0)
									_do = true;
							}

							if (!_do)
							{
								// Minutes appear only on the full hour or when ShowMinutes is set;
								// otherwise MinuteText becomes empty.
								if (actMin == 0 || ParentControl.ShowMinutes)
								{
									string forminute = "";
									switch (ParentControl.MinuteFormat)
									{
										case MinuteFormat.Colons:
											forminute = "mm";
											break;
										case MinuteFormat.LeadingZero:
											forminute = "mm";
											break;
										// NoLeadingZero uses int's default formatting, so 5 shows
										// as "5".
										case MinuteFormat.NoLeadingZero:
											forminute = "";
											break;
									}

									forHour = actMin.ToString(forminute);

									// Only Colons adds a leading ":" to the minute string.
									if (ParentControl.MinuteFormat == MinuteFormat.Colons)
										forHour = ":" + forHour;
								}
							}

							MinuteText = forHour;

							// Formats the start of the range with the parent's GeneralFormat, not
							// the end.
							FullText = Time[0].ToString(ParentControl.GeneralFormat).Trim();
						}

						if (valType == 0 || valType == 3)
						{
							// A solid brush becomes a gradient from a fully transparent copy of
							// its color to the color itself. The third argument is 0 for
							// horizontal timelines and 90 otherwise. Any other brush type is
							// passed through unchanged.
							if (ParentControl.LineBrush is System.Windows.Media.SolidColorBrush)
							{
								System.Windows.Media.SolidColorBrush s =
									ParentControl.LineBrush as System.Windows.Media.SolidColorBrush;

								if (ParentControl.Orientation == Orientation.Horizontal)
								{
									LongLineBrush = ElementExtensions.CreateLinearGradientBrush(
										Color.FromArgb(0, s.Color.R, s.Color.G, s.Color.B),
										s.Color, 0);
								}
								else
								{
									LongLineBrush = ElementExtensions.CreateLinearGradientBrush(
										Color.FromArgb(0, s.Color.R, s.Color.G, s.Color.B),
										s.Color, 90);
								}
							}
							else
								LongLineBrush = ParentControl.LineBrush;
						}
					}
				}
			}
		}

		/// <summary>
		/// Time that is displayed by the presenter.
		/// </summary>
		public DateTime[] Time
		{
			get { return (DateTime[])GetValue(TimeProperty); }
			set { SetValue(TimeProperty, value); }
		}
		/// <summary>
		/// d is a TimelinePresenter because the property is registered on that type. Each Time
		/// change recomputes every group.
		/// </summary>
		static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as TimelinePresenter).UpdateTick(0);
		}

		/// <summary>
		/// Size and margin of the hour tick line.
		/// </summary>
		public Thickness HourTickMargin
		{
			get { return (Thickness)GetValue(HourTickMarginProperty); }
			private set { SetValue(HourTickMarginProperty, value); }
		}

		/// <summary>
		/// Brush for the long lines that are displayed on the timelines.
		/// </summary>
		public Brush LongLineBrush
		{
			get { return (Brush)GetValue(LongLineBrushProperty); }
			set { SetValue(LongLineBrushProperty, value); }
		}

		/// <summary>
		/// Text that is displayed on the minute part of the presenter.
		/// </summary>
		public string MinuteText
		{
			get { return (string)GetValue(MinuteTextProperty); }
			private set { SetValue(MinuteTextProperty, value); }
		}

		/// <summary>
		/// Text that is displayed on the hour part of the presenter.
		/// </summary>
		public string HourText
		{
			get { return (string)GetValue(HourTextProperty); }
			private set { SetValue(HourTextProperty, value); }
		}

		/// <summary>
		/// Text that is displayed on the whole timeline.
		/// </summary>
		public string FullText
		{
			get { return (string)GetValue(FullTextProperty); }
			set { SetValue(FullTextProperty, value); }
		}

		/// <summary>
		/// Reference to the parent timelinecontrol.
		/// </summary>
		public TimelineControl ParentControl
		{
			get { return (TimelineControl)GetValue(ParentControlProperty); }
			private set { SetValue(ParentControlProperty, value); }
		}

		/// <summary>
		/// Only read in UpdateTick's ShowAM branch. Setting it does not trigger an update, so it
		/// must be set before Time changes.
		/// </summary>
		bool firstTick = false;

		/// <summary>
		/// Indicates if the tick that will be get as newtick is the first tick.
		/// </summary>
		internal bool FirstTick
		{
			get { return firstTick; }
			set { firstTick = value; }
		}

		bool beginEdit = false;

		/// <summary>
		/// Indicates if the generator have to update values.
		/// </summary>
		internal bool BeginEdit
		{
			get { return beginEdit; }
			// Every assignment runs UpdateTick(0), even when the value is unchanged. The update
			// only has an effect when the flag is false.
			set
			{
				beginEdit = value;
				UpdateTick(0);
			}
		}
	}
}
