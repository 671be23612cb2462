using System.Drawing;

internal class SegmentInfo
{
    #region Vars

    public ILayoutLink Path;
    public string Key;
    public int StartXIndex;
    public int StartYIndex;
    public int EndXIndex;
    public int EndYIndex;
    public bool IsSelfLoop;
    public string SelfLoopKey;

    #endregion

    #region Construcors

    /// <summary>
    /// The link needs at least two points, because Points[1] and Points[count - 2] are read. A
    /// start or end index moves inward by one when the first or last segment changes that
    /// coordinate.
    /// </summary>
    public SegmentInfo(ILayoutLink link, string type)
    {
        Path = link;
        Key = type;
        int count = link.Points.Count;
        StartXIndex = 0;
        StartYIndex = 0;
        EndXIndex = count;
        EndYIndex = count;
        if (Path.Points[0].X != Path.Points[1].X) StartXIndex = 1;
        if (Path.Points[0].Y != Path.Points[1].Y) StartYIndex = 1;
        if (Path.Points[Path.Points.Count - 1].X != Path.Points[Path.Points.Count - 2].X) EndXIndex = count - 1;
        if (Path.Points[Path.Points.Count - 1].Y != Path.Points[Path.Points.Count - 2].Y) EndYIndex = count - 1;

        // res1 and res2 are compared as objects, by reference. Two null results also count as
        // equal, which marks a self loop with a null SelfLoopKey.
        if ((object)link.Origin == (object)link.Destination)
        {
            object res1 = null; object res2 = null;
            OrthogonalRouter2.IsNearEdge(link, true, out res1);
            OrthogonalRouter2.IsNearEdge(link, false, out res2);
            if (res1 == res2)
            {
                IsSelfLoop = true;
                SelfLoopKey = (string)res1;
            }
         }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Checks interior points first, then the last point, then the first point, returning the
    /// requested coordinate of the first one inside the rectangle. Any coordinate other than "X"
    /// returns Y.
    /// </summary>
    public float GetFirstIntersectCoordinate(RectangleF emptySs, string coordinate)
    {
        // get margin points to begin with
        for (int i = 1; i < Path.Points.Count - 1; i++)
        {
            PointF aPoint = Path.Points[i];
            if (RectGeometry.RectContainsPointTolerant(emptySs, aPoint))
            {
                if (coordinate == "X") return aPoint.X;
                else return aPoint.Y;
            }
        }
        // in case it didnt return
        PointF bPoint = Path.Points[Path.Points.Count-1];
        if (RectGeometry.RectContainsPointTolerant(emptySs, bPoint))
        {
            if (coordinate == "X") return bPoint.X;
            else return bPoint.Y;
        }

        // and again
        PointF aPoint1 = Path.Points[0];
        if (RectGeometry.RectContainsPointTolerant(emptySs, aPoint1))
        {
            if (coordinate == "X") return aPoint1.X;
            else return aPoint1.Y;
        }

        // No point inside gives 0, which a caller cannot tell apart from a real coordinate of 0.
        return 0;
    }
    #endregion
}
