using IxvoTran.DataViews.Wpf;

/// <summary>
/// The view model of a dependency data item: the link between two activity view models. The
/// data item's property changes are relayed.
/// </summary>
internal class DependencyViewModel : ViewModelBase, IDependencyViewModel
{
	readonly object model;
	readonly IActivityViewModel from;
	readonly IActivityViewModel to;

	internal DependencyViewModel(IDependency dependency, IActivityViewModel from, IActivityViewModel to, ProjectViewModel project)
		: this((object)dependency, from, to, project)
	{
	}

	internal DependencyViewModel(object model, IActivityViewModel from, IActivityViewModel to, ProjectViewModel project)
	{
		this.model = model;
		this.from = from;
		this.to = to;
		System.ComponentModel.INotifyPropertyChanged source = model as System.ComponentModel.INotifyPropertyChanged;
		if (source != null)
			source.PropertyChanged += (s, e) => RaisePropertyChanged(e.PropertyName);
	}

	public object Model
	{
		get { return model; }
	}

	public IActivityViewModel From
	{
		get { return from; }
	}

	public IActivityViewModel To
	{
		get { return to; }
	}
}
