/*
 * Lays out a time ruler as a row or column of TimelinePresenter items, one for each TickSpan slice
 * of the two-element Time range, and places a "now" marker over it. Changing Time or TickSpan runs
 * UpdateItems, which reuses existing presenters, appends new ones and trims extras from the end.
 * The other property callbacks ask each presenter to refresh only the part the change affects
 * (tick margin, texts or brush) through UpdateContent. TimelineElementsVisibilityConverter lets
 * templates show or hide tick elements, based either on a presenter's time range or on a bool, as
 * picked by the converter parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Scheduling.Wpf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TimelineControl : ItemsControl
	{
		#region Constructor

		static TimelineControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TimelineControl), new FrameworkPropertyMetadata(typeof(TimelineControl)));
		}
		public TimelineControl() : base()
		{
			SnapsToDevicePixels = true;
		}

		#endregion


		#region OnApplyTemplate
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}
		#endregion

		#region UpdateItems

		//updates what ticks are shown based on the state of various properties
		private void UpdateItems(int host)
		{
			// host selects the work: 0 does both parts, 1 only syncs the presenters, 2 only
			// repositions the now marker. With Time unset, nothing happens.
			if (Time == null)
				return;

			// Integer division drops a partial slice. For example, 08:00 to 12:10 with a 30 minute
			// TickSpan gives 250 / 30 = 8 ticks, and the last 10 minutes get no presenter.
			long tickCount = (Time[1] - Time[0]).Ticks / TickSpan.Ticks;

			if (host == 0 || host == 1)
			{
				DateTime before = Time[0];
				for (int i = 0; i < tickCount; i++)
				{
					TimelinePresenter presenter = null;
					// Presenters are reused by index and new ones are appended only when the list
					// is too short, so a range change doesn't recreate every item.
					if (i >= Items.Count)
					{
						presenter = new TimelinePresenter(this);
						Items.Add(presenter);
					}
					else
						presenter = Items[i] as TimelinePresenter;

					// FirstTick is set before Time because assigning Time triggers the presenter's
					// UpdateContent, which reads FirstTick when choosing the AM/PM label.
					if (i == 0)
						presenter.FirstTick = true;
					else
						presenter.FirstTick = false;

					DateTime newTimeA = before;
					DateTime newTimeB = before + TickSpan;
					// Time is replaced only when a bound differs, so an unchanged presenter skips
					// a full UpdateContent.
					if (newTimeA != presenter.Time[0] || newTimeB != presenter.Time[1])
						presenter.Time = new DateTime[2] { newTimeA, newTimeB };
					before = before + TickSpan;
				}
				if (Items.Count > 0)
				{
					// Items are removed from the end down to index tickCount. Math.Max turns a
					// negative count (end before start) into 0, which clears the whole list.
					long positionNeeded = Math.Max(tickCount, 0);
					for (int i = Items.Count - 1; i >= positionNeeded; i--)
						Items.Remove(Items[i]);
				}
			}

			//Check time, set "now" accordingly.
			if (host == 0 || host == 2)
			{
				// The marker uses the current clock time of day placed on the date of Time[0], so
				// a range on another date still shows it at today's clock time.
				DateTime now = new DateTime(Time[0].Year, Time[0].Month, Time[0].Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
				// This range check also ensures Time[1] > Time[0], so tspan is never zero in the
				// division below.
				if (now >= Time[0] && now < Time[1])
				{
					// Maps time to pixels over the tick strip. For 08:00 to 12:00, 8 ticks of size
					// 25 give totalsize 200; now at 10:00 gives sizeneeded 100, so first is 80
					// (leading margin less the 20) and second is 100 (trailing margin).
					double totalsize = tickCount * TickSize;
					double tspan = (Time[1] - Time[0]).Ticks;
					double ratio = totalsize / tspan;
					double sizeneeded = (now - Time[0]).Ticks * ratio;
					double first = (sizeneeded - 20);//20 "magic number" is an odd thickness caused by "now" shape.
					double second = totalsize - sizeneeded;
					// Vertical puts the offsets on top and bottom with a 1 pixel bottom border;
					// horizontal uses left and right with a 1 pixel right border.
					if (Orientation == Orientation.Vertical)
					{
						NowMargin = new Thickness(0, first, 0, second);
						NowBorderThickness = new Thickness(0, 0, 0, 1);
					}
					else
						if (Orientation == Orientation.Horizontal)
						{
							NowMargin = new Thickness(first, 0, second, 0);
							NowBorderThickness = new Thickness(0, 0, 1, 0);
						}
				}
				else
				{
					// Outside the range, the margin pushes the marker far off the control and its
					// border is removed.
					NowMargin = new Thickness(-int.MaxValue, -int.MaxValue, int.MaxValue, int.MaxValue);
					NowBorderThickness = new Thickness(0);
				}
			}
		}
		#endregion

		//DP Wrappers and callbacks
		#region Properties

		public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime[]), typeof(TimelineControl), new PropertyMetadata(new PropertyChangedCallback(TimePropertyChangedCallback)));
		/// <summary>
		/// Start and end of the shown range. Assigning a new array rebuilds the presenters and
		/// moves the now marker; changing an element inside the current array raises no change
		/// callback.
		/// </summary>
		public DateTime[] Time
		{
			get { return (DateTime[])GetValue(TimeProperty); }
			set { SetValue(TimeProperty, value); }
		}
		static void TimePropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			(ob as TimelineControl).UpdateItems(0);
		}

		/// <summary>
		/// TickSpan shares Time's callback, so a new slice length fully rebuilds the presenters.
		/// The default is 30 minutes.
		/// </summary>
		public static readonly DependencyProperty TickSpanProperty = DependencyProperty.Register("TickSpan", typeof(TimeSpan), typeof(TimelineControl), new PropertyMetadata(TimeSpan.FromMinutes(30), new PropertyChangedCallback(TimePropertyChangedCallback)));
		public TimeSpan TickSpan
		{
			get { return (TimeSpan)GetValue(TickSpanProperty); }
			set { SetValue(TickSpanProperty, value); }
		}

		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TimelineControl), new PropertyMetadata(Orientation.Vertical, new PropertyChangedCallback(OrientationPropertyChangedCallback)));
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
		/// <summary>
		/// Orientation affects the now marker, each presenter's half-hour tick margin (1) and its
		/// line gradient angle (3), so those are refreshed while the texts are left alone.
		/// </summary>
		static void OrientationPropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			TimelineControl control = ob as TimelineControl;
			control.UpdateItems(2);//has 2 because we only want to update "now" and not render all presenters again. this is much better for performance.

			if (control.Items.Count > 0)
			{
				foreach (FrameworkElement item in control.Items)
				{
					if (item is TimelinePresenter)
					{
						(item as TimelinePresenter).UpdateContent(1);
						(item as TimelinePresenter).UpdateContent(3);
					}
				}
			}
		}

		/// <summary>
		/// Has no change callback, so nothing here is recomputed when it changes.
		/// </summary>
		public static readonly DependencyProperty GroupHoursProperty = DependencyProperty.Register("GroupHours", typeof(bool), typeof(TimelineControl), new PropertyMetadata(true));
		public bool GroupHours
		{
			get { return (bool)GetValue(GroupHoursProperty); }
			set { SetValue(GroupHoursProperty, value); }
		}

		public static readonly DependencyProperty ShowMinutesProperty = DependencyProperty.Register("ShowMinutes", typeof(bool), typeof(TimelineControl), new PropertyMetadata(true, new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public bool ShowMinutes
		{
			get { return (bool)GetValue(ShowMinutesProperty); }
			set { SetValue(ShowMinutesProperty, value); }
		}

		public static readonly DependencyProperty TwelveHoursFormatProperty = DependencyProperty.Register("TwelveHoursFormat", typeof(bool), typeof(TimelineControl), new PropertyMetadata(true, new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public bool TwelveHoursFormat
		{
			get { return (bool)GetValue(TwelveHoursFormatProperty); }
			set { SetValue(TwelveHoursFormatProperty, value); }
		}

		public static readonly DependencyProperty TickSizeProperty = DependencyProperty.Register("TickSize", typeof(double), typeof(TimelineControl), new PropertyMetadata(25.0, new PropertyChangedCallback(TickSizePropertyChangedCallback)));
		public double TickSize
		{
			get { return (double)GetValue(TickSizeProperty); }
			set { SetValue(TickSizeProperty, value); }
		}
		/// <summary>
		/// TickSize changes the pixel scale, so the now marker and each presenter's half-hour tick
		/// margin (1) are recomputed.
		/// </summary>
		static void TickSizePropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			TimelineControl control = ob as TimelineControl;
			control.UpdateItems(2);//has 2 because we only want to update "now" and not render all presenters again. this is much better for performance.

			if (control.Items.Count > 0)
			{
				foreach (FrameworkElement item in control.Items)
				{
					if (item is TimelinePresenter)
					{
						(item as TimelinePresenter).UpdateContent(1);
					}
				}
			}
		}

		public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(TimelineControl), new PropertyMetadata(null, new PropertyChangedCallback(LineBrushPropertyChangedCallback)));
		public Brush LineBrush
		{
			get { return (Brush)GetValue(LineBrushProperty); }
			set { SetValue(LineBrushProperty, value); }
		}
		/// <summary>
		/// Of all the computed values, only the presenters' line brushes (3) depend on LineBrush.
		/// </summary>
		static void LineBrushPropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			TimelineControl control = ob as TimelineControl;

			if (control.Items.Count > 0)
			{
				foreach (FrameworkElement item in control.Items)
				{
					if (item is TimelinePresenter)
					{
						(item as TimelinePresenter).UpdateContent(3);
					}
				}
			}
		}

		/// <summary>
		/// NowBrush and NowFillBrush have no change callback; nothing here is recomputed when they
		/// change.
		/// </summary>
		public static readonly DependencyProperty NowBrushProperty = DependencyProperty.Register("NowBrush", typeof(Brush), typeof(TimelineControl), new PropertyMetadata(null));
		public Brush NowBrush
		{
			get { return (Brush)GetValue(NowBrushProperty); }
			set { SetValue(NowBrushProperty, value); }
		}

		public static readonly DependencyProperty NowFillBrushProperty = DependencyProperty.Register("NowFillBrush", typeof(Brush), typeof(TimelineControl), new PropertyMetadata(null));
		public Brush NowFillBrush
		{
			get { return (Brush)GetValue(NowFillBrushProperty); }
			set { SetValue(NowFillBrushProperty, value); }
		}

		/// <summary>
		/// NowMargin and NowBorderThickness have private setters, and only UpdateItems writes them.
		/// </summary>
		public static readonly DependencyProperty NowMarginProperty = DependencyProperty.Register("NowMargin", typeof(Thickness), typeof(TimelineControl), new PropertyMetadata(new Thickness()));
		public Thickness NowMargin
		{
			get { return (Thickness)GetValue(NowMarginProperty); }
			private set { SetValue(NowMarginProperty, value); }
		}

		public static readonly DependencyProperty NowBorderThicknessProperty = DependencyProperty.Register("NowBorderThickness", typeof(Thickness), typeof(TimelineControl), new PropertyMetadata(new Thickness()));
		public Thickness NowBorderThickness
		{
			get { return (Thickness)GetValue(NowBorderThicknessProperty); }
			private set { SetValue(NowBorderThicknessProperty, value); }
		}

		public static readonly DependencyProperty NowBorderVisibilityProperty = DependencyProperty.Register("NowBorderVisibility", typeof(Visibility), typeof(TimelineControl), new PropertyMetadata(Visibility.Visible, new PropertyChangedCallback(VisibilityChangedCallback)));
		public Visibility NowBorderVisibility
		{
			get { return (Visibility)GetValue(NowBorderVisibilityProperty); }
			set { SetValue(NowBorderVisibilityProperty, value); }
		}
		/// <summary>
		/// The new visibility value isn't read here; the change only recomputes the now marker's
		/// margin and border.
		/// </summary>
		static void VisibilityChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			(ob as TimelineControl).UpdateItems(2);
		}

		public static readonly DependencyProperty FormatInfoProperty = DependencyProperty.Register("FormatInfo", typeof(DateTimeFormatInfo), typeof(TimelineControl), new PropertyMetadata(null, new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public DateTimeFormatInfo FormatInfo
		{
			get { return (DateTimeFormatInfo)GetValue(FormatInfoProperty); }
			set { SetValue(FormatInfoProperty, value); }
		}
		/// <summary>
		/// Shared by every label option, this callback makes each presenter rebuild only its texts
		/// (2).
		/// </summary>
		static void LabelDataPropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			TimelineControl control = ob as TimelineControl;
			if (control.Items.Count > 0)
			{
				foreach (FrameworkElement item in control.Items)
				{
					if (item is TimelinePresenter)
					{
						(item as TimelinePresenter).UpdateContent(2);
					}
				}
			}
		}

		public static readonly DependencyProperty ShowAMProperty = DependencyProperty.Register("ShowAM", typeof(bool), typeof(TimelineControl), new PropertyMetadata(false, new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public bool ShowAM
		{
			get { return (bool)GetValue(ShowAMProperty); }
			set { SetValue(ShowAMProperty, value); }
		}

		public static readonly DependencyProperty MinuteFormatProperty = DependencyProperty.Register("MinuteFormat", typeof(MinuteFormat), typeof(TimelineControl), new PropertyMetadata(MinuteFormat.LeadingZero, new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public MinuteFormat MinuteFormat
		{
			get { return (MinuteFormat)GetValue(MinuteFormatProperty); }
			set { SetValue(MinuteFormatProperty, value); }
		}

		/// <summary>
		/// An empty GeneralFormat makes DateTime.ToString use the general date and time pattern for
		/// each presenter's FullText.
		/// </summary>
		public static readonly DependencyProperty GeneralFormatProperty = DependencyProperty.Register("GeneralFormat", typeof(string), typeof(TimelineControl), new PropertyMetadata("", new PropertyChangedCallback(LabelDataPropertyChangedCallback)));
		public string GeneralFormat
		{
			get { return (string)GetValue(GeneralFormatProperty); }
			set { SetValue(GeneralFormatProperty, value); }
		}

		/// <summary>
		/// Has no change callback, so nothing here is recomputed when it changes.
		/// </summary>
		public static readonly DependencyProperty RotateTextProperty = DependencyProperty.Register("RotateText", typeof(bool), typeof(TimelineControl), new PropertyMetadata(false));
		public bool RotateText
		{
			get { return (bool)GetValue(RotateTextProperty); }
			set { SetValue(RotateTextProperty, value); }
		}
		#endregion


	}//end timeline control class

	/// <summary>
	/// Converts a DateTime to visibility.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TimelineElementsVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// The string parameter picks the rule. For breakDays, breakHours and halfTicks, value is a
		/// presenter's two-element time range; for the other names, it is a bool.
		/// </summary>
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			string p = (string)parameter;
			if (p == "breakDays")
			{
				DateTime[] dt = (DateTime[])value;
				// breakDays is Visible only when the range starts exactly on the hour and its
				// length divides an hour evenly. For example, 09:00 to 09:30 gives 60 % 30 = 0, so
				// Visible; 09:00 to 09:45 leaves a remainder of 15, so Collapsed.
				if (dt[0].Ticks % TimeSpan.FromHours(1).Ticks == 0)
					return (TimeSpan.FromHours(1).Ticks % (dt[1] - dt[0]).Ticks == 0) ? Visibility.Visible : Visibility.Collapsed;
				return Visibility.Collapsed;
			}
			else
				if (p == "breakHours")
				{
					// breakHours is the inverse of breakDays: it is Visible in every case where
					// breakDays collapses.
					DateTime[] dt = (DateTime[])value;
					if (dt[0].Ticks % TimeSpan.FromHours(1).Ticks == 0)
						return (TimeSpan.FromHours(1).Ticks % (dt[1] - dt[0]).Ticks == 0) ? Visibility.Collapsed : Visibility.Visible;
					return Visibility.Visible;
				}
				else
					if (p == "horizontalVisible" || p == "verticalVisible" || p == "vertbreakDays" || p == "verttbreakDays")
					{
						// These four names pass the bool straight through; the next two names
						// invert it.
						if (((bool)value))
							return Visibility.Visible;
						else
							return Visibility.Collapsed;
					}
					else
						if (p == "horizontalCollapsed" || p == "verticalCollapsed")
						{
							if (((bool)value))
								return Visibility.Collapsed;
							else
								return Visibility.Visible;
						}
						else
							if (p == "halfTicks")
							{
								// halfTicks is Visible when the half-hour of the start's hour
								// falls in [start, end) and the length divides an hour. For
								// example, 09:30 to 10:00 contains 09:30, so Visible; 09:00 to
								// 09:30 excludes its end, so Collapsed.
								DateTime[] dt = (DateTime[])value;
								DateTime halftime = new DateTime(dt[0].Year, dt[0].Month, dt[0].Day, dt[0].Hour, 0, 0) + TimeSpan.FromMinutes(30);
								if (halftime >= dt[0] && halftime < dt[1])
								{
									return (TimeSpan.FromHours(1).Ticks % (dt[1] - dt[0]).Ticks == 0) ? Visibility.Visible : Visibility.Collapsed;
								}
								return Visibility.Collapsed;
							}

			// Any other parameter throws.
			throw new NotImplementedException();
		}

		/// <summary>
		/// The converter works one way only; converting back always throws.
		/// </summary>
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
