namespace IxvoTran.DataViews.Wpf
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;

	/// <summary>
	/// Shows activities as rows of the activity tree, each with its bar on the timeline, and the
	/// dependencies between them as arrows.
	/// </summary>
	public class ActivityChart : BaseChart
	{
		internal override IEnumerable DependenciesShown
		{
			get { return Project != null ? Project.Dependencies : null; }
		}

		/// <summary>
		/// Numbers the activities in tree order; those under a closed branch get no row (index -1).
		/// </summary>
		internal override void RefreshRows()
		{
			if (Project == null)
				return;
			ObservableCollection<IActivityViewModel> rows = new ObservableCollection<IActivityViewModel>();
			foreach (IActivityViewModel activity in Project.AllActivities())
			{
				bool shown = true;
				for (IActivityViewModel parent = activity.Parent; parent != null && shown; parent = parent.Parent)
					shown = TreeGrid.IsExpanded(parent);
				activity.Index = shown ? rows.Count : -1;
				if (shown)
					rows.Add(activity);
			}
			ShowRows(rows);
		}

		internal override IEnumerable<UIElement> CreatePresenters(object item)
		{
			IActivityViewModel activity = item as IActivityViewModel;
			if (activity != null)
				yield return new ActivityPresenter(activity);
		}
	}
}
