/*
 * Wraps a link with per-axis start and end point indices, each moved inward by one where the first
 * or last segment changes that coordinate. It also flags a self-loop whose two ends get the same
 * result from OrthogonalRouter2.IsNearEdge, and finds where the link's points fall inside a given
 * rectangle.
 */
using System.Drawing;

internal class SegmentInfo
{
    #region Vars

    public ILayoutLink _link;
    public string _type;
    public int _begIdxX;
    public int _begIdxY;
    public int _endIdxX;
    public int _endIdxY;
    public bool _isCycle;
    public string _layoutType;

    #endregion

    #region Construcors

    /// <summary>
    /// Requires at least two points. For points (0,0),(5,0),(5,9), the first segment changes X, so
    /// _begIdxX is 1 and _begIdxY is 0. The last segment changes Y, so _endIdxY is 2 and _endIdxX
    /// stays 3.
    /// </summary>
    public SegmentInfo(ILayoutLink link, string type)
    {
        _link = link;
        _type = type;
        int count = link.Points.Count;
        _begIdxX = 0;
        _begIdxY = 0;
        _endIdxX = count;
        _endIdxY = count;
        if (_link.Points[0].X != _link.Points[1].X) _begIdxX = 1;
        if (_link.Points[0].Y != _link.Points[1].Y) _begIdxY = 1;
        if (_link.Points[_link.Points.Count - 1].X != _link.Points[_link.Points.Count - 2].X) _endIdxX = count - 1;
        if (_link.Points[_link.Points.Count - 1].Y != _link.Points[_link.Points.Count - 2].Y) _endIdxY = count - 1;

        // res1 and res2 are compared as objects, by reference. Two null results also count as
        // equal, which marks a self loop with a null _layoutType.
        if ((object)link.Origin == (object)link.Destination)
        {
            object res1 = null; object res2 = null;
            OrthogonalRouter2.IsNearEdge(link, true, out res1);
            OrthogonalRouter2.IsNearEdge(link, false, out res2);
            if (res1 == res2)
            {
                _isCycle = true;
                _layoutType = (string)res1;
            }
         }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Checks the interior points in order, then the last point, then the first, and returns the
    /// requested coordinate of the first one found inside emptySs. Any coordinate string other than
    /// "X" yields Y. Returns 0 when no point is inside, the same value a matching point at
    /// coordinate 0 would give.
    /// </summary>
    public float GetHeadDistance(RectangleF emptySs, string coordinate)
    {
        // get margin points to begin with
        for (int i = 1; i < _link.Points.Count - 1; i++)
        {
            PointF aPoint = _link.Points[i];
            if (RectGeometry.RectContainsPointTolerant(emptySs, aPoint))
            {
                if (coordinate == "X") return aPoint.X;
                else return aPoint.Y;
            }
        }
        // in case it didnt return
        PointF bPoint = _link.Points[_link.Points.Count-1];
        if (RectGeometry.RectContainsPointTolerant(emptySs, bPoint))
        {
            if (coordinate == "X") return bPoint.X;
            else return bPoint.Y;
        }

        // and again
        PointF aPoint1 = _link.Points[0];
        if (RectGeometry.RectContainsPointTolerant(emptySs, aPoint1))
        {
            if (coordinate == "X") return aPoint1.X;
            else return aPoint1.Y;
        }

        return 0;
    }
    #endregion
}
