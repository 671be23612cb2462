/*
 * A mutable value type holding two WPF points, which the constructor sets together.
 */
namespace A
{
	internal struct PointPair
	{
		internal System.Windows.Point First;
		internal System.Windows.Point Second;

		internal PointPair(
			System.Windows.Point first,
			System.Windows.Point second)
		{
			this.First = first;
			this.Second = second;
		}
	}
}
