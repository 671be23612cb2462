/*
 * Holds one edge's step direction as unit steps in x and y, plus a lane and a neighbor count that
 * callers assign; a new segment starts with lane -1 and a neighbor count of 1.
 */
namespace A
{
    class EdgeLaneSegment
    {
        public EdgeLaneSegment(IxvoTran.Graphs.Edge edge, int deltaX, int deltaY)
        {
            this.edge = edge;
            this.deltaX = deltaX;
            this.deltaY = deltaY;
            // -1 marks a segment that has no lane yet.
            this.mLane = -1;
            this.mMaxNeighbors = 1;
        }

        public IxvoTran.Graphs.Edge Edge { get { return edge; } }

        /// <summary>
        /// Gets the horizontal unit vector (-1, 0 or 1).
        /// </summary>
        public int DX { get { return deltaX; } }

        /// <summary>
        /// Gets the vertical unit vector (-1, 0 or 1).
        /// </summary>
        public int DY { get { return deltaY; } }

        /// <summary>
        /// Only the vertical step is tested, so a segment whose two steps are both zero also counts
        /// as horizontal.
        /// </summary>
        public bool Horizontal { get { return DY == 0; } }

        public int Lane { get { return mLane; } set { mLane = value; } }

        public int MaxNeighbors { get { return mMaxNeighbors; } set { mMaxNeighbors = value; } }

        IxvoTran.Graphs.Edge edge;
        int deltaX, deltaY, mLane;
        int mMaxNeighbors;
    }
}
