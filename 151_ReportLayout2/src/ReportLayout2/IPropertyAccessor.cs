/*
 * Declares a way to test whether a property exists by name and read its value.
 */
namespace ReportLayout2
{
	internal interface IPropertyAccessor
	{
		bool HasProperty(string name);

		object GetPropertyValue(string name);
	}
}
