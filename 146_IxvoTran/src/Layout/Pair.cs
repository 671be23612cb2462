/*
 * Bundles two values of separately chosen generic types into one mutable, assembly-internal pair.
 */
namespace Layout
{
	internal class Pair<Face2, Edge2>
	{
		internal Face2 First;
		internal Edge2 Second;

		public Pair(Face2 first, Edge2 second)
		{
			First = first;
			Second = second;
		}
	}
}
