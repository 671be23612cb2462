/*
 * Finds where a line segment meets a visual's drawn geometry, preferring the crossing nearest the
 * segment's end. FindNearestIntersection resets its state and walks the tree through the base
 * visitor, and the GeometryDrawing override tests every flattened edge.
 */
using System;
using System.Windows;
using System.Windows.Media;

internal class SegmentHitTester : DrawingVisitor
{
 private Point segmentStart;
 private Point segmentEnd;
 private Point nearestIntersection;
 private double minDistance;
 private bool found;

 public static bool HitTestVisual(Visual visual, Size size, Point start, Point end, ref Point intersection)
 {
  bool result = new SegmentHitTester().FindNearestIntersection(visual, start, end, ref intersection);
  var bounds = new Rect(size);
  // The fallback runs when no edge crosses the segment, or when the nearest crossing lies outside
  // the rectangle at (0,0) with the given size.
  if (!result || !bounds.Contains(intersection))
   result = IxvoTran.Utilities.boa(IxvoTran.Utilities.bnz(new RectangleGeometry(bounds), start, end), end, ref intersection);
  return result;
 }

 public bool FindNearestIntersection(Visual visual, Point start, Point end, ref Point intersection)
 {
  segmentStart = start;
  segmentEnd = end;
  found = false;
  minDistance = double.MaxValue;
  VisitVisualTree(visual);
  if (found)
   intersection = nearestIntersection;
  return found;
 }

 public override bool ShouldVisit(GeometryDrawing drawing, TransformGroup transform)
 {
  var flattened = drawing.Geometry.GetFlattenedPathGeometry();
  Point intersection = new();
  double distance;
  Point previous = new();
  foreach (PathFigure figure in flattened.Figures)
  {
   previous = transform.Transform(figure.StartPoint);
   foreach (Point point in DrawingHelpers.EnumerateFigurePoints(figure))
   {
    Point current = transform.Transform(point);
    if (IxvoTran.Utilities.SegmentIntersect(previous, current, segmentStart, segmentEnd, ref intersection))
    {
     // Ranks hits by the squared distance from the segment end to the crossing, which avoids a
     // square root.
     distance = IxvoTran.Utilities.DistanceSq(segmentEnd, intersection);
     // For a segment ending at (10,0) that crosses edges at (2,0) and (7,0), the squared distances
     // are 64 and 9, so (7,0) is kept.
     if (distance < minDistance)
     {
      found = true;
      nearestIntersection = intersection;
      minDistance = distance;
     }
    }
    previous = current;
   }
  }
  return true;
 }
}
