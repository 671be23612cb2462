namespace IxvoTran.DataViews.Wpf
{
	using System;

	/// <summary>
	/// The time column of a <see cref="ScheduleGrid"/>: maps times to x positions from its
	/// <see cref="Start"/>, one timeline unit (<see cref="Timeline"/>) every <see cref="UnitWidth"/>
	/// pixels. Its cells hold the bars of their row.
	/// </summary>
	public class ScheduleColumn : GridColumn
	{
		public ScheduleColumn()
		{
			Start = DateTime.Today;
			Timeline = new TimelineSettings();
			UnitWidth = 30;
		}

		/// <summary>Gets or sets the time at the column's left edge.</summary>
		public DateTime Start { get; set; }

		/// <summary>Gets or sets the timeline unit.</summary>
		public TimelineSettings Timeline { get; set; }

		/// <summary>Gets or sets the width in pixels of one timeline unit.</summary>
		public double UnitWidth { get; set; }

		/// <summary>Gets the grid that shows the column.</summary>
		internal ScheduleGrid Grid { get; set; }

		/// <summary>
		/// The length of a timeline unit in ticks; months and years count their average length.
		/// </summary>
		private double UnitTicks
		{
			get
			{
				double days;
				switch (Timeline.Unit)
				{
					case TimeUnit.Minute: days = 1.0 / 1440; break;
					case TimeUnit.Hour: days = 1.0 / 24; break;
					case TimeUnit.Day: days = 1; break;
					case TimeUnit.Week: days = 7; break;
					case TimeUnit.Month: days = 365.2425 / 12; break;
					default: days = 365.2425; break;
				}
				return days * TimeSpan.TicksPerDay * Math.Max(1, Timeline.UnitCount);
			}
		}

		/// <summary>Gets the x position of a time in the column.</summary>
		internal double ya(DateTime time)
		{
			return (time - Start).Ticks / UnitTicks * UnitWidth;
		}

		/// <summary>Gets the time at an x position of the column.</summary>
		internal DateTime TimeAt(double x)
		{
			double ticks = Start.Ticks + x / UnitWidth * UnitTicks;
			return new DateTime((long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks - TimeSpan.TicksPerDay, ticks))).SafeRound();
		}

		internal override ColumnHeader CreateHeader()
		{
			return new ScheduleColumnHeader(this);
		}

		internal override GridCell CreateCell(object item)
		{
			return new ScheduleGridCell(this, item);
		}
	}
}
