namespace IxvoTran.DataViews.Wpf
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;

	/// <summary>
	/// Shows resources as rows, each with the bars of its allocations on the timeline; allocations
	/// that overlap in time take separate lanes of the row.
	/// </summary>
	public class ResourceChart : BaseChart
	{
		internal override void RefreshRows()
		{
			if (Project == null)
				return;
			ShowRows(new ObservableCollection<IResourceViewModel>(Project.Resources));
		}

		/// <summary>
		/// Puts each allocation of the resource in the first lane free at its period, then makes a bar
		/// for each in a row of as many lanes as are used.
		/// </summary>
		internal override IEnumerable<UIElement> CreatePresenters(object item)
		{
			IResourceViewModel resource = item as IResourceViewModel;
			if (resource == null)
				return Enumerable.Empty<UIElement>();

			ObservableCollection<IResourceAllocationViewModel> allocations = new ObservableCollection<IResourceAllocationViewModel>(resource.Allocations);
			int lanes = 0;
			for (int i = 0; i < allocations.Count; i++)
			{
				int lane = i == 0 ? 0 : AllocationExtent.FindFreeLane(allocations, i);
				if (allocations[i].Index != lane)
					allocations[i].Index = lane;
				lanes = System.Math.Max(lanes, lane + 1);
			}
			return allocations.Select(a => (UIElement)new AllocationPresenter(a, lanes)).ToList();
		}
	}
}
