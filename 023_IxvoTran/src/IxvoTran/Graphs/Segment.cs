/*
 * Plain data holders, each storing one fixed coordinate plus a start and end along the other axis.
 */
namespace IxvoTran.Graphs
{
    public class HSegment
    {
        public float y;
        public float x1;
        public float x2;
    }

	public class VSegment
    {
        public float x;
        public float y1;
        public float y2;
    }
}
