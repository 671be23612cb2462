/*
 * Finds the point on a visual's flattened outlines that lies nearest a target point.
 * FindClosestPoint resets the best distance and lets the base visitor walk the tree. The
 * GeometryDrawing override then tests each transformed edge and keeps the best candidate in shared
 * fields.
 */
using System.Windows;
using System.Windows.Media;

internal class ClosestPointFinder : DrawingVisitor
{
 private Point target;
 private Point closest;
 private double minDistance;

 public static Point GetClosestPoint(Visual visual, Point point)
 {
  return new ClosestPointFinder().FindClosestPoint(visual, point);
 }

 public Point FindClosestPoint(Visual visual, Point point)
 {
  target = point;
  minDistance = double.MaxValue;
  VisitVisualTree(visual);
  // If no edge is visited, closest keeps its earlier value, which is (0,0) on a fresh instance.
  return closest;
 }

 public override bool ShouldVisit(GeometryDrawing drawing, TransformGroup transform)
 {
  var flattened = drawing.Geometry.GetOutlinedPathGeometry().GetFlattenedPathGeometry();
  Point candidate = new();
  double distance;
  Point previous = new();
  foreach (PathFigure figure in flattened.Figures)
  {
   previous = transform.Transform(figure.StartPoint);
   foreach (Point point in DrawingHelpers.EnumerateFigurePoints(figure))
   {
    Point current = transform.Transform(point);
    candidate = IxvoTran.Utilities.boo(target, previous, current);
    distance = IxvoTran.Utilities.DistanceSq(candidate, target);
    if (distance < minDistance)
    {
     closest = candidate;
     minDistance = distance;
    }
    previous = current;
   }
  }
  return true;
 }
}
