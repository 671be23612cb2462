/*
 * Vertical segment at x from y1 to y2; Visibility fills one for each edge.
 */
namespace IxvoTran.Graphs
{
	public class VSegment
	{
		public float x;
		public float y1;
		public float y2;
	}
}
