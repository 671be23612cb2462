/*
 * Looks up named values, with a separate check for whether a name exists.
 */
namespace A
{
	internal interface IValueProvider
	{
		bool Contains(string name);

		object GetValue(string name);
	}
}
