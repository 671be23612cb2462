namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// The header of a <see cref="ScheduleColumn"/>: the top, middle and bottom tiers of the
	/// timeline, stretched over the column.
	/// </summary>
	public class ScheduleColumnHeader : ColumnHeader
	{
		internal ScheduleColumnHeader(ScheduleColumn column)
			: base(column)
		{
			Width = double.NaN;
			HorizontalAlignment = HorizontalAlignment.Stretch;
			UniformGrid tiers = new UniformGrid { Columns = 1 };
			tiers.Children.Add(new TimelineHeader(column, TimelineLevel.Top));
			tiers.Children.Add(new TimelineHeader(column, TimelineLevel.Middle));
			tiers.Children.Add(new TimelineHeader(column, TimelineLevel.Bottom));
			Child = tiers;
		}

		/// <summary>Draws the tiers again after the column's start or scale changed.</summary>
		internal void InvalidateTimeline()
		{
			foreach (UIElement tier in ((UniformGrid)Child).Children)
				tier.InvalidateVisual();
		}
	}
}
