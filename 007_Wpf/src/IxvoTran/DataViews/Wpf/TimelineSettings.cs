namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The unit of a chart's timeline: a tick every <see cref="UnitCount"/> <see cref="Unit"/>s.
	/// </summary>
	public class TimelineSettings
	{
		public TimelineSettings()
		{
			Unit = TimeUnit.Day;
			UnitCount = 1;
		}

		public TimeUnit Unit { get; set; }

		public int UnitCount { get; set; }
	}
}
