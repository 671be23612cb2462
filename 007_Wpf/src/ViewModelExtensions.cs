using System.Collections.Generic;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// Walks the activity tree in chart order: each activity before its subactivities.
/// </summary>
internal static class ViewModelExtensions
{
	internal static IEnumerable<IActivityViewModel> AllActivities(this ProjectViewModel project)
	{
		foreach (IActivityViewModel activity in project.Activities)
			foreach (IActivityViewModel item in activity.AllSubactivitiesAndSelf())
				yield return item;
	}

	internal static IEnumerable<IActivityViewModel> AllSubactivitiesAndSelf(this IActivityViewModel activity)
	{
		yield return activity;
		foreach (IActivityViewModel child in activity.Subactivities)
			foreach (IActivityViewModel item in child.AllSubactivitiesAndSelf())
				yield return item;
	}
}
