/*
 * Declares a node predicate delegate and an interface for looking up named values.
 */
using IxvoTran.Charting.Wpf;

namespace A
{
	internal delegate bool NodePredicate<T>(XSV node, T param);

	internal interface IValueSource
	{
		bool Contains(string name);
		object GetValue(string name);
	}
}
