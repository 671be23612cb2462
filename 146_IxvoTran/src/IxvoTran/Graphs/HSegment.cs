/*
 * Horizontal segment at height y from x1 to x2; Visibility fills one for each vertex.
 */
namespace IxvoTran.Graphs
{
	public class HSegment
	{
		public float y;
		public float x1;
		public float x2;
	}
}
