/*
 * Looks up named values: V checks for a name, P fetches it.
 */
namespace A
{
	internal interface WTH
	{
		bool V(string name);
		object P(string name);
	}
}
