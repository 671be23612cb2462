/*
 * Represents one tick of a TimelineControl: it holds a slice of time and computes, from the
 * parent's settings, the values its template binds to. These are the half-hour tick margin, the
 * hour, minute or AM/PM and full texts, and a line brush. UpdateContent does all the work, and
 * only after the presenter has loaded and the parent has a nonzero size. The parent calls it with
 * a host code to refresh a single part, while assigning Time or BeginEdit triggers a full refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Only used to create templates. Not intended to be instiantiated due to binding required for theming.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TimelinePresenter : ContentControl
	{
		#region Constructor

		static TimelinePresenter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TimelinePresenter), new FrameworkPropertyMetadata(typeof(TimelinePresenter)));
		}

		public TimelinePresenter(TimelineControl control)
		{
			SnapsToDevicePixels = true;
			ParentControl = control;
			// BeginEdit stays true until Loaded, so the UpdateContent calls from this setter and
			// from the parent's Time assignment do nothing before the presenter is loaded.
			BeginEdit = true;
			Loaded += new RoutedEventHandler(TimelinePresenter_Loaded);
		}


		void TimelinePresenter_Loaded(object sender, RoutedEventArgs e)
		{
			// Clearing BeginEdit runs UpdateContent(0) through the setter, computing every value
			// once the presenter is loaded.
			BeginEdit = false;
		}
		#endregion

		#region GetERP


		//something of an overloaded method - can pretty much get any piece of data that would be needed for this class.
		/// <param name="host">Index of what values to update. 0-3, 0 is update anything, 1 is update ticks, 2 is update texts, 3 is update brushes.</param>
		internal void UpdateContent(int host)
		{
			if (beginEdit == false)
			{
				// When the parent has zero size, nothing is computed and earlier values stay until
				// the next call.
				if (ParentControl.ActualWidth > 0 && ParentControl.ActualHeight > 0)
				{
					if (host == 0 || host == 1)
					{
						//Get the ticks for the tick position and spacing
						DateTime halftime = new DateTime(Time[0].Year, Time[0].Month, Time[0].Day, Time[0].Hour, 0, 0) + TimeSpan.FromMinutes(30);
						// Only a tick whose range contains the half-hour of its start hour gets a
						// new margin; other ticks keep their previous HourTickMargin.
						if (halftime >= Time[0] && halftime < Time[1])
						{
							//get half of the divider for the tick
							double halftick = Math.Max(ParentControl.TickSize, 0);
							// The half-hour's offset inside the tick is scaled to TickSize (a
							// negative TickSize counts as 0) and measured from the tick's centre.
							// With TickSize 25, a 09:00 to 10:00 tick gives sizeneeded 12.5 and
							// deci 12.5, so a zero margin; 09:30 to 10:00 gives sizeneeded 0,
							// which shifts the element 12.5 toward the start.
							double tspan = (Time[1] - Time[0]).Ticks;
							double eachratio = halftick / tspan;
							double sizeneeded = (halftime - Time[0]).Ticks * eachratio;
							double deci = (halftick / 2);
							if (ParentControl.Orientation == Orientation.Vertical)
							{
								HourTickMargin = new Thickness(0, (-deci) + (sizeneeded), 0, deci - sizeneeded);
							}
							else
								if (ParentControl.Orientation == Orientation.Horizontal)
								{
									HourTickMargin = new Thickness((-deci) + (sizeneeded), 0, deci - sizeneeded, 0);
								}
						}
					}

					if (host == 0 || host == 2)
					{
						//Get strings for the text
						string hourformat = "hh tt";
						// The hour is rebuilt with zero minutes, so 24-hour mode always reads like
						// 14:00, while 12-hour mode shows the hour and its designator.
						if (!ParentControl.TwelveHoursFormat)
							hourformat = "HH:mm";
						HourText = new DateTime(1, 1, 1, Time[0].Hour, 0, 0).ToString(hourformat, ParentControl.FormatInfo).Trim();

						int mins = Time[0].Minute;

						bool shouldbreak = false;
						string am = "";
						// With ShowAM set, the first tick always gets the designator for its hour.
						// A later tick gets PM when it spans noon and AM when it starts at
						// midnight. Any designator then replaces the minute text.
						if (ParentControl.ShowAM)
						{
							DateTime pmMidday = new DateTime(Time[0].Date.Year, Time[0].Date.Month, Time[0].Date.Day, 12, 0, 0);
							DateTime amMidday = new DateTime(Time[0].Date.Year, Time[0].Date.Month, Time[0].Date.Day, 00, 0, 0);
							if (FirstTick)
							{
								if (Time[0].Hour >= 12)
									am = ParentControl.FormatInfo.PMDesignator;
								else
									am = ParentControl.FormatInfo.AMDesignator;
							}
							else
								if (Time[0] <= pmMidday && Time[1] > pmMidday)
									am += ParentControl.FormatInfo.PMDesignator;
								else
									if (Time[0] <= amMidday && Time[1] >= amMidday)
										am += ParentControl.FormatInfo.AMDesignator;
							if (am.Length != 0)
								shouldbreak = true;
						}
						if (!shouldbreak)
						{
							// Minutes show when on the hour or when ShowMinutes is set; otherwise
							// MinuteText is empty. For example, 5 minutes gives "05" for
							// LeadingZero, "5" for NoLeadingZero and ":05" for Colons.
							if (mins == 0 || ParentControl.ShowMinutes)
							{
								string f = "";
								switch (ParentControl.MinuteFormat)
								{
									case MinuteFormat.Colons: f = "00"; break;
									case MinuteFormat.LeadingZero: f = "00"; break;
									case MinuteFormat.NoLeadingZero: f = ""; break;
								}
								am = mins.ToString(f);
								if (ParentControl.MinuteFormat == MinuteFormat.Colons)
									am = ":" + am;
							}
						}

						MinuteText = am;
						FullText = Time[0].ToString(ParentControl.GeneralFormat).Trim();
					}
					if (host == 0 || host == 3)
					{
						// A solid LineBrush becomes a two-colour brush running from a fully
						// transparent copy of its colour to the colour itself, at angle 0 when
						// vertical and 90 when horizontal. Other brushes are used as they are.
						if (ParentControl.LineBrush is SolidColorBrush)
						{
							SolidColorBrush scb = ParentControl.LineBrush as SolidColorBrush;
							if (ParentControl.Orientation == Orientation.Vertical)
								LongLineBrush = ControlExtensions.CreateTwoColorBrush(Color.FromArgb(0x00, scb.Color.R, scb.Color.G, scb.Color.B), scb.Color, 0);
							else
								LongLineBrush = ControlExtensions.CreateTwoColorBrush(Color.FromArgb(0x00, scb.Color.R, scb.Color.G, scb.Color.B), scb.Color, 90);
						}
						else
							LongLineBrush = ParentControl.LineBrush;

					}
				}
			}
		}
		#endregion

		#region Properties
		//Used in template binding - so time ticks shown can be updated (using visibility property) based on a change in start time or tick size.
		public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime[]), typeof(TimelinePresenter), new PropertyMetadata(new DateTime[2], new PropertyChangedCallback(TimePropertyChangedCallback)));
		/// <summary>
		/// Assigning a new array refreshes every part through UpdateContent(0).
		/// </summary>
		public DateTime[] Time
		{
			get { return (DateTime[])GetValue(TimeProperty); }
			set { SetValue(TimeProperty, value); }
		}
		static void TimePropertyChangedCallback(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			(ob as TimelinePresenter).UpdateContent(0);
		}

		public static readonly DependencyProperty HourTickMarginProperty = DependencyProperty.Register("HourTickMargin", typeof(Thickness), typeof(TimelinePresenter), new PropertyMetadata(new Thickness()));
		public Thickness HourTickMargin
		{
			get { return (Thickness)GetValue(HourTickMarginProperty); }
			private set { SetValue(HourTickMarginProperty, value); }
		}

		public static readonly DependencyProperty LongLineBrushProperty = DependencyProperty.Register("LongLineBrush", typeof(Brush), typeof(TimelinePresenter), new PropertyMetadata(null));
		public Brush LongLineBrush
		{
			get { return (Brush)GetValue(LongLineBrushProperty); }
			set { SetValue(LongLineBrushProperty, value); }
		}

		public static readonly DependencyProperty MinuteTextProperty = DependencyProperty.Register("MinuteText", typeof(string), typeof(TimelinePresenter), new PropertyMetadata(""));
		public string MinuteText
		{
			get { return (string)GetValue(MinuteTextProperty); }
			private set { SetValue(MinuteTextProperty, value); }
		}

		public static readonly DependencyProperty HourTextProperty = DependencyProperty.Register("HourText", typeof(string), typeof(TimelinePresenter), new PropertyMetadata(""));
		public string HourText
		{
			get { return (string)GetValue(HourTextProperty); }
			private set { SetValue(HourTextProperty, value); }
		}

		public static readonly DependencyProperty FullTextProperty = DependencyProperty.Register("FullText", typeof(string), typeof(TimelinePresenter), new PropertyMetadata(""));
		public string FullText
		{
			get { return (string)GetValue(FullTextProperty); }
			set { SetValue(FullTextProperty, value); }
		}

		/// <summary>
		/// ParentControl is set once in the constructor; UpdateContent reads every setting from it.
		/// </summary>
		public static readonly DependencyProperty ParentControlProperty = DependencyProperty.Register("ParentControl", typeof(TimelineControl), typeof(TimelinePresenter), null);
		public TimelineControl ParentControl
		{
			get { return (TimelineControl)GetValue(ParentControlProperty); }
			private set { SetValue(ParentControlProperty, value); }
		}

		/// <summary>
		/// FirstTick is a plain field that triggers no refresh. It takes effect only at the next
		/// text update, which is why the parent sets it before Time.
		/// </summary>
		bool firsttick;
		internal bool FirstTick { get { return firsttick; } set { firsttick = value; } }
		bool beginEdit;
		/// <summary>
		/// Every assignment, even of the same value, runs UpdateContent(0), which returns at once
		/// while the flag is true.
		/// </summary>
		internal bool BeginEdit { get { return beginEdit; } set { beginEdit = value; UpdateContent(0); } }
		#endregion
	}
}
