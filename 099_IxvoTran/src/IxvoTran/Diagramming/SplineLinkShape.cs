/*
 * Link shape that draws a link as a cardinal spline through its control points. Bounds, routed
 * paths, hit distances and label interaction all rebuild a CardinalSpline from the points, and the
 * distance and label code work on a polyline flattened from it by CalcPolylinePoints.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Int32 = System.Int32;
using Double = System.Double;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming;

internal class SplineLinkShape : LinkShapeBase
{
    /// <summary>
    /// Shared instance; the class keeps no per-link state, so one object can serve all links.
    /// </summary>
    public static SplineLinkShape instance = new SplineLinkShape();

#region Overrides

    public override Rect CalcBounds(DiagramLink link, Boolean justStroking = true)
    {
        var spline = new CardinalSpline(link.ControlPoints.ToArray());
        var path = new PathGeometry();
        path.Figures.Add(spline.GetFigure());

        var bounds = path.Bounds;
        // With the default true, bounds grow by the stroke thickness on each side so the drawn
        // stroke fits inside.
        if (justStroking)
            bounds.Inflate(link.StrokeThickness, link.StrokeThickness);
        return bounds;
    }

    public override void BuildRoutedPath(DiagramLink link, Point[] pts, Vector dir, PathGeometry geometry, PathFigure? figure)
    {
        var spline = new CardinalSpline(pts);
        spline.GetFigure(figure!);
    }

    public override void DrawInteraction(Shape line, Double thickness, DiagramLink link,
        List<Point>? pts, Int32 labelIndex, Path? bg,
        Boolean showBg, List<Path> paths)
    {
        const Double labelAdjustmentLength = 0.75;

        var labelLength = labelAdjustmentLength * Constants.GetMillimeter(link.Unit);

        // Flattened finely, with 100 segments per Bezier piece, so label endpoints can be matched
        // to nearby polyline points.
        var pts2 = CalcPolylinePoints(link, 100);

        Int32 start = -1;
        Int32 end = -1;
        var totalIndex = 0;
        // Each search resumes from the previous match, so indices never decrease; points
        // labelIndex and labelIndex+1 give the start and end of the label's stretch of curve.
        for (var i = 0; i <= labelIndex + 1; i++)
        {
            totalIndex = GetPtIndex(pts2, pts![i], totalIndex, labelLength);
            if (i == labelIndex)
                start = totalIndex;
            if (i == labelIndex + 1)
                end = totalIndex;
        }

        var labelPts = pts2
            .Skip(start)
            .Take(end - start + 1)
            .ToList();

        var bodyLength = Utilities.GetPolylineLenght(labelPts);
        var center = Utilities.PointAlongLength(bodyLength / 2, labelPts);
        // diff lies thickness units before the center along the same stretch, giving the direction
        // at the label position.
        var diff = Utilities.PointAlongLength(bodyLength / 2 - thickness, labelPts);

        link.DrawInteraction(line, thickness, bg, showBg, paths, center, diff);
    }

    private Int32 GetPtIndex(List<Point> polyline, Point point, Int32 start, Double eps)
    {
        for (var i = start; i < polyline.Count; i++)
        {
            var dist = Utilities.Distance(polyline[i], point);
            if (dist <= eps)
                return i;
        }

        // No point within eps returns Count, which is past the end of the list.
        return polyline.Count;
    }

    public override Double DistToRoutedLink(DiagramLink link, Point point)
    {
        // A coarser flattening of 30 segments per piece is used for hit distance.
        var cardinalSplinePoints = CalcPolylinePoints(link, 30);
        return Utilities.DistToPolyline(point, cardinalSplinePoints, cardinalSplinePoints.Count);
    }

    public override Double DistToRoutedLink(DiagramLink link, Point point, ref Int32 index)
    {
        var polyline = link.ControlPoints;
        // The index is found against the straight control polyline, while the returned distance is
        // measured to the curved spline.
        Utilities.DistToPolyline(point, polyline, polyline.Count, ref index);

        return DistToRoutedLink(link, point);
    }

    public override List<Point> CalcPolylinePoints(DiagramLink link, Int32 numSegments)
    {
        var spline = new CardinalSpline(link.ControlPoints.ToArray());

        var points = new List<Point>();
        var csplinePoints = spline.CSplinePoints.ToArray();

        // Spline points are read in groups of three starting at i*3; integer division drops any
        // leftover points, e.g. 10 points give 3 Bezier pieces.
        for (var i = 0; i < csplinePoints.Length / 3; i++)
        {
            var bezierPoints = Utilities.ApproxBezier(csplinePoints, i * 3, numSegments);
            points.AddRange(bezierPoints);
        }
            
        return points;
    }

    public override Boolean CalcFromTwoPoints(DiagramLink link)
    {
        // Fewer than three control points means the link is computed from its two end points
        // alone.
        return link.ControlPoints.Count < 3;
    }

#endregion Overrides
        
}
