/*
 * Draws links as spline curves through their points. Bounds, drawing and hit distance come from a
 * SplineCurve figure, and arrowheads and hit distance use its flattened form. Flattening uses a
 * tolerance of 0.75 millimetre in the link's measure unit. Removing and inserting points is handed
 * to the PolylineRouter instance. SetPoints pushes each inner point outward before storing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using PointCollection = IxvoTran.Diagramming.Wpf.PointCollection;
using Utilities = IxvoTran.Utilities;

/// <summary>
/// A router that renders links as smooth curves through their control points.
/// </summary>
internal class CurvedRouter : LinkRouter2
{
	/// <summary>
	/// Shared instance; the class has no fields, so one object can serve every link.
	/// </summary>
	public static CurvedRouter Instance = new CurvedRouter();

	public override Rect Bounds(DiagramLink link, bool includeBorder)
	{
		PathGeometry pg = new PathGeometry();
		var figure = new SplineCurve(link.Points.GetArray()).CreateFigure();
		pg.Figures.Add(figure);
		// The bounds come from the curve geometry, so they include where the curve bulges past the
		// control points.
		Rect bounds = pg.Bounds;
		if (includeBorder)
			bounds.Inflate(link.StrokeThickness, link.StrokeThickness);
		return bounds;
	}

	public override void DrawLink(DiagramLink link, PointCollection renderablePoints, DrawingContext drawDc, Pen penMain)
	{
		var bdr = new SplineCurve(renderablePoints.GetArray());
		bdr.Draw(drawDc, penMain);
	}

	public override void DrawSegmentArrowhead(DrawingContext dc, Shape head, double arrowSize, DiagramLink link,
		PointCollection renderablePoints, int pointAfterString,
		Pen penMain, Brush brushAux)
	{
		// This tolerance is used for flattening and also as the match distance in GetIndex.
		double approxFactor = 0.75 * Constants.GetMillimeter(link.MeasureUnit);
		var points = GetRenderablePoints(renderablePoints, approxFactor);

		int iLastValidPoint = -1; // flattened index matching the segment's start point
		int iFirstValidPoint = 0; // flattened index found by the last search
		// find the flattened points that lie on the control points of the segment
		int pointAfterFlattened;
		// Finds each control point up to the segment's end on the flattened curve, searching
		// onward from the previous match so indices never go back. If any point has no match
		// within the tolerance, no arrowhead is drawn.
		for (pointAfterFlattened = 0; pointAfterFlattened <= pointAfterString + 1; pointAfterFlattened++)
		{
			iFirstValidPoint = GetIndex(points, renderablePoints[pointAfterFlattened], iFirstValidPoint, approxFactor);
			if (iFirstValidPoint == points.Length)
				return;
			if (pointAfterFlattened == pointAfterString)
				iLastValidPoint = iFirstValidPoint;
			if (pointAfterFlattened == pointAfterString + 1)
				break;
		}

		// the flattened points of the segment
		var il = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(points, iLastValidPoint),
			(iFirstValidPoint - iLastValidPoint) + 1));

		// Length of the flattened piece between the segment's start and end control points.
		var bigLength = Utilities.GetLength(il);

		// the arrowhead sits in the middle of the segment
		var curHead = Utilities.PointAlongLength(bigLength / 2, il);
		// A second point arrowSize earlier along the curve gives the arrowhead its direction.
		var curHead2 = Utilities.PointAlongLength(bigLength / 2 - arrowSize, il);

		DiagramLink.DrawArrowhead(dc, penMain, brushAux, head, new Point(50, 0), curHead, curHead2, arrowSize);
	}

	/// <summary>
	/// Returns the points of the flattened curve through the specified points.
	/// </summary>
	private Point[] GetRenderablePoints(PointCollection renderablePoints, double approxFactor)
	{
		PathGeometry p1 = new PathGeometry();
		var pathFigure = new SplineCurve(renderablePoints.GetArray()).CreateFigure();
		p1.Figures.Add(pathFigure);
		var pf = p1.GetFlattenedPathGeometry(approxFactor, ToleranceType.Absolute).Figures[0];

		return DrawingHelpers.GetFigurePoints(pf).ToArray();
	}

	/// <summary>
	/// linear search for the point
	/// </summary>
	private int GetIndex(Point[] points, Point point, int iFirstValidPoint, double approxFactor)
	{
		// Returns the first index at or after iFirstValidPoint within approxFactor of point, or
		// points.Length if there is none.
		for (int i = iFirstValidPoint; i < points.Length; ++i)
			// when we find it, we stop
			if (Utilities.Distance(points[i], point) <= approxFactor)
				return i;

		return points.Length;
	}

	public override double DistanceToLink(DiagramLink link, Point point)
	{
		var points = GetFlattenedPoints(link);
		// Distance is measured to the flattened curve, not the control polygon.
		return Utilities.DistToPolyline(point, points, points.Count);
	}

	public override double DistanceToLink(DiagramLink link, Point point, ref int segUnderCursor)
	{
		var points = link.ControlPoints;
		// The segment index comes from the control-point polyline, while the returned distance
		// comes from the curve.
		Utilities.DistToPolyline(point, points, points.Count, ref segUnderCursor);
		return DistanceToLink(link, point);
	}

	/// <remarks>
	/// The points in the collection are the flattened geometry points.
	/// </remarks>
	public override PointCollection GetFlattenedPoints(DiagramLink link)
	{
		double approxFactor = 0.75 * Constants.GetMillimeter(link.MeasureUnit);

		PathGeometry p1 = new PathGeometry();
		var pathFigure = new SplineCurve(link.Points.GetArray()).CreateFigure();
		p1.Figures.Add(pathFigure);
		// Only the first figure of the flattened geometry is read.
		var pf = p1.GetFlattenedPathGeometry(approxFactor, ToleranceType.Absolute).Figures[0];

		return new PointCollection(DrawingHelpers.GetFigurePoints(pf));
	}

	public override bool TryRemovePoint(DiagramLink link, int hitPointIndex)
	{
		return PolylineRouter.Instance.TryRemovePoint(link, hitPointIndex);
	}

	public override int InsertHitPointAt(DiagramLink link, int itemAtSegment, Point point)
	{
		return PolylineRouter.Instance.InsertHitPointAt(link, itemAtSegment, point);
	}

	public override bool ShouldResetForSelfLoop(DiagramLink link)
	{
		return link.Points.Count < 3;
	}

	internal override void SetPoints(DiagramLink link, PointCollection points, double operationThreshold)
	{
		// Endpoints are kept and the point count is unchanged. Each inner point moves by the sum
		// of unit vectors from its neighbours toward it, times operationThreshold. For prev (0,0),
		// mid (10,0), next (10,10) and threshold 2, the new point is (10,0) + (2,0) + (0,−2) =
		// (12,−2).
		PointCollection newpoints = new PointCollection(0);
		newpoints.Add(points[0]);
		for (int i = 0; i < points.Count-2; i++)
		{
			Point prev = points[i];
			Point mid = points[i+1];
			Point next = points[i+2];
			Vector v1 = mid - prev;
			Vector v2 = mid - next;

			Vector p1 = new Vector(v1.X, v1.Y);
			// A zero vector is not normalized, so a neighbour equal to mid adds no offset.
			if (p1.Length > 0)
			{
				p1.Normalize();
				p1 = p1 * operationThreshold;
			}
			Vector p2 = new Vector(v2.X, v2.Y);
			if (p2.Length > 0)
			{
				p2.Normalize();
				p2 = p2 * operationThreshold;
			}
			Point np = mid + (p1 + p2);
			newpoints.Add(np);
		}
		int last = points.Count - 1;
		newpoints.Add(points[last]);

		link.Points = newpoints;

		// The link is refreshed after the new points are stored.
		link.UpdateFromPoints(false);
	}
}
