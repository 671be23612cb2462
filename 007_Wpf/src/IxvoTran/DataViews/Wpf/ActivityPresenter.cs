namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// The bar of an activity in its schedule row: a bar from start to end with the activity's name,
	/// a bracket for a summary activity, a diamond for a milestone.
	/// </summary>
	public class ActivityPresenter : FrameworkElement, IScheduleBar
	{
		internal static readonly Brush BarBrush = new LinearGradientBrush(Color.FromRgb(0x8C, 0xB8, 0xEA), Color.FromRgb(0x3B, 0x78, 0xC8), 90);
		internal static readonly Pen BarPen = new Pen(new SolidColorBrush(Color.FromRgb(0x2A, 0x5A, 0x9A)), 1);

		internal ActivityPresenter(IActivityViewModel activity)
		{
			Activity = activity;
			ToolTip = string.Empty;
			ToolTipOpening += (s, e) => ToolTip = new SchedulePopupContent(activity.ActivityName, activity.StartTime, activity.EndTime);
		}

		/// <summary>Gets the activity shown.</summary>
		public IActivityViewModel Activity { get; private set; }

		DateTime IScheduleBar.StartTime { get { return Activity.StartTime; } }
		DateTime IScheduleBar.EndTime { get { return Activity.IsMilestone ? Activity.StartTime : Activity.EndTime; } }
		int IScheduleBar.Lane { get { return 0; } }
		int IScheduleBar.LaneCount { get { return 1; } }

		void IScheduleBar.OnPlaced(Rect bounds)
		{
			if (!Activity.IsBoundsValid || Activity.Bounds != bounds)
			{
				Activity.Bounds = bounds;
				Activity.IsBoundsValid = true;
			}
		}

		protected override void OnRender(DrawingContext dc)
		{
			double w = ActualWidth, h = ActualHeight;
			if (Activity.IsMilestone)
			{
				StreamGeometry diamond = new StreamGeometry();
				using (StreamGeometryContext g = diamond.Open())
				{
					g.BeginFigure(new Point(w / 2, h * 0.2), true, true);
					g.LineTo(new Point(w * 0.8, h / 2), true, false);
					g.LineTo(new Point(w / 2, h * 0.8), true, false);
					g.LineTo(new Point(w * 0.2, h / 2), true, false);
				}
				dc.DrawGeometry(Brushes.Black, null, diamond);
				return;
			}

			if (Activity.Subactivities.Any())
			{
				// A summary: a thin bar with a tip down at each end.
				dc.DrawRectangle(Brushes.Black, null, new Rect(0, h * 0.3, w, h * 0.2));
				StreamGeometry tips = new StreamGeometry();
				using (StreamGeometryContext g = tips.Open())
				{
					g.BeginFigure(new Point(0, h * 0.5), true, true);
					g.LineTo(new Point(h * 0.3, h * 0.5), true, false);
					g.LineTo(new Point(0, h * 0.75), true, false);
					g.BeginFigure(new Point(w, h * 0.5), true, true);
					g.LineTo(new Point(w - h * 0.3, h * 0.5), true, false);
					g.LineTo(new Point(w, h * 0.75), true, false);
				}
				dc.DrawGeometry(Brushes.Black, null, tips);
				return;
			}

			Rect bar = new Rect(0, h * 0.2, w, h * 0.6);
			dc.DrawRoundedRectangle(BarBrush, BarPen, bar, 2, 2);
			DrawLabel(this, dc, Activity.ActivityName, bar);
		}

		/// <summary>Draws a bar's text inside it, when there is room.</summary>
		internal static void DrawLabel(Visual visual, DrawingContext dc, string label, Rect bar)
		{
			if (string.IsNullOrEmpty(label) || bar.Width < 12)
				return;
			FormattedText text = new FormattedText(label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				new Typeface("Segoe UI"), 11, Brushes.White, VisualTreeHelper.GetDpi(visual).PixelsPerDip)
			{
				MaxTextWidth = bar.Width - 6,
				MaxLineCount = 1,
				Trimming = TextTrimming.CharacterEllipsis
			};
			dc.DrawText(text, new Point(bar.X + 3, bar.Y + (bar.Height - text.Height) / 2));
		}
	}
}
