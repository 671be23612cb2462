namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// The bar of a resource allocation in its resource's row: the allocated period, in the
	/// allocation's lane, with the activity's name.
	/// </summary>
	public class AllocationPresenter : FrameworkElement, IScheduleBar
	{
		private readonly int laneCount;

		internal AllocationPresenter(IResourceAllocationViewModel allocation, int laneCount)
		{
			Allocation = allocation;
			this.laneCount = laneCount;
			ToolTip = string.Empty;
			ToolTipOpening += (s, e) => ToolTip = new SchedulePopupContent(ActivityName, allocation.StartTime, allocation.EndTime);
		}

		/// <summary>Gets the allocation shown.</summary>
		public IResourceAllocationViewModel Allocation { get; private set; }

		private string ActivityName
		{
			get { return Allocation.Activity != null ? Allocation.Activity.ActivityName : null; }
		}

		DateTime IScheduleBar.StartTime { get { return Allocation.StartTime; } }
		DateTime IScheduleBar.EndTime { get { return Allocation.EndTime; } }
		int IScheduleBar.Lane { get { return Allocation.Index; } }
		int IScheduleBar.LaneCount { get { return laneCount; } }

		void IScheduleBar.OnPlaced(Rect bounds)
		{
		}

		protected override void OnRender(DrawingContext dc)
		{
			Rect bar = new Rect(0, 1, ActualWidth, Math.Max(0, ActualHeight - 2));
			dc.DrawRectangle(ActivityPresenter.BarBrush, ActivityPresenter.BarPen, bar);
			ActivityPresenter.DrawLabel(this, dc, ActivityName, bar);
		}
	}
}
