using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A set of items stored as dictionary keys.
	/// </summary>
	internal class DSet<T> : Dictionary<T, bool>
	{
	}
}
