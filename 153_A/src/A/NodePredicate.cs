/*
 * Declares a parameterized test on IXC nodes and a lookup of values by name.
 */
namespace A {
	internal delegate bool NodePredicate<TParam>(IXC node, TParam param);
	internal interface IValueProvider {
		bool Contains(string name);
		object GetValue(string name);
	}
}
