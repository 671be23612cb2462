#if UWP
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	// A helper the UWP layout engine calls on its Utilities and that stands nowhere (Utilities.cs
	// holds the others), written from the calls.
	static partial class Utilities
	{
		/// <summary>
		/// A shallow copy of a list: a new list of the same items (Path copies its mixed node and
		/// link list so that extending the copy leaves the original path as it was).
		/// </summary>
		public static List<object> Clone(List<object> list)
		{
			return new List<object>(list);
		}
	}
}
#endif
