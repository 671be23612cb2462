using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace IxvoTran.DataViews.Wpf.Tests
{
	/// <summary>
	/// The lanes ResourceChart gives a resource's allocations (AllocationExtent.FindFreeLane): each
	/// takes the lowest lane that no earlier allocation overlapping it holds; periods are half-open.
	/// </summary>
	public class AllocationLaneTests
	{
		[Fact]
		public void OverlappingAllocationsTakeTheLowestFreeLane()
		{
			DateTime day = new DateTime(2024, 1, 1);
			var items = new ObservableCollection<IResourceAllocationViewModel>
			{
				new Allocation(day.AddHours(1), day.AddHours(3)),
				new Allocation(day.AddHours(2), day.AddHours(4)),
				new Allocation(day.AddHours(3), day.AddHours(5)),
				new Allocation(day.AddHours(2.5), day.AddHours(3.5)),
			};

			// As ResourceChart.CreatePresenters sets them.
			for (int i = 0; i < items.Count; i++)
				items[i].Index = i == 0 ? 0 : AllocationExtent.FindFreeLane(items, i);

			Assert.Equal(new[] { 0, 1, 0, 2 }, items.Select(a => a.Index));
		}

		class Allocation : IResourceAllocationViewModel
		{
			public Allocation(DateTime start, DateTime end)
			{
				StartTime = start;
				EndTime = end;
			}

			public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
			public object Model { get { return this; } }
			public IActivityViewModel Activity { get { return null; } }
			public IResourceViewModel Resource { get { return null; } }
			public DateTime StartTime { get; set; }
			public DateTime EndTime { get; set; }
			public TimeSpan Duration { get { return EndTime - StartTime; } set { EndTime = StartTime + value; } }
			public int Index { get; set; }
		}
	}
}
