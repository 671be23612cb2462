using System.ComponentModel;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The view model of a dependency: the link from one activity to another.
	/// </summary>
	public interface IDependencyViewModel : INotifyPropertyChanged
	{
		object Model { get; }
		IActivityViewModel From { get; }
		IActivityViewModel To { get; }
	}
}
