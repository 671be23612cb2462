/*
 * Contract pairing a bool query and an object lookup, each keyed by name.
 */
namespace A
{
	internal interface TAN
	{
		bool I(string name);
		object O(string name);
	}
}
