using System.Collections.ObjectModel;

namespace IxvoTran.Gauges.Wpf
{
	/// <summary>
	/// Represents the collection of CustomInterval objects for gauge instances.
	/// </summary>
	public class CustomIntervalCollection : ObservableCollection<CustomInterval>
	{
	}
}
