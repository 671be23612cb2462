using System.Collections.Generic;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// A simple clone of an observable colletion is sufficient for the purposes of the library.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ObservableCollection<T>
		: List<T>
	{
	}
}
