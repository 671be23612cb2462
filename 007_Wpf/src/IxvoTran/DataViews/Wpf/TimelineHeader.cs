namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// One tier of a schedule column's timeline: a cell per period with its date. The bottom tier
	/// shows the timeline's unit; the middle and top tiers the next larger units.
	/// </summary>
	public class TimelineHeader : FrameworkElement
	{
		private readonly ScheduleColumn column;

		internal TimelineHeader(ScheduleColumn column, TimelineLevel level)
		{
			this.column = column;
			Level = level;
			ClipToBounds = true;
		}

		/// <summary>Gets the tier the header shows.</summary>
		public TimelineLevel Level { get; private set; }

		protected override void OnRender(DrawingContext dc)
		{
			dc.DrawRectangle(ColumnHeader.HeaderBackground, null, new Rect(RenderSize));

			TimeUnit unit = column.Timeline.Unit;
			int count = Math.Max(1, column.Timeline.UnitCount);
			for (int i = 0; i < (int)Level; i++)
			{
				unit = unit == TimeUnit.Year ? TimeUnit.Year : unit + 1;
				count = 1;
			}

			Pen line = new Pen(ColumnHeader.LineBrush, 1);
			double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
			dc.DrawLine(line, new Point(0, ActualHeight - 0.5), new Point(ActualWidth, ActualHeight - 0.5));

			DateTime time = column.Start.Floor(unit, count);
			// A period narrower than its text shows no text.
			for (double x = column.ya(time); x < ActualWidth && time < DateTime.MaxValue; )
			{
				DateTime next = time.Advance(unit, count);
				double right = column.ya(next);
				dc.DrawLine(line, new Point(right + 0.5, 0), new Point(right + 0.5, ActualHeight));

				FormattedText text = new FormattedText(time.ToString(Format(unit), CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, Brushes.Black, pixelsPerDip);
				if (text.Width + 4 <= right - x)
					dc.DrawText(text, new Point(Math.Max(x, 0) + 2, (ActualHeight - text.Height) / 2));

				time = next;
				x = right;
			}
		}

		private string Format(TimeUnit unit)
		{
			switch (unit)
			{
				case TimeUnit.Minute: return "HH:mm";
				case TimeUnit.Hour: return Level == TimelineLevel.Bottom ? "HH" : "HH:00";
				case TimeUnit.Day: return Level == TimelineLevel.Bottom ? "%d" : "ddd d MMM";
				case TimeUnit.Week: return "d MMM";
				case TimeUnit.Month: return Level == TimelineLevel.Bottom ? "MMM" : "MMMM yyyy";
				default: return "yyyy";
			}
		}
	}
}
