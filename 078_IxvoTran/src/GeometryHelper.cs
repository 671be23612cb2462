using System;
using System.Collections.Generic;
using IxvoTran.Mapping;

/// <summary>
/// Planar geometry helpers for hit-testing and shape intersection.
/// </summary>
class GeometryHelper
{
   /// <summary>
   /// Even-odd ray cast: a horizontal ray from pt to past the right edge of the bounds; an odd
   /// number of crossings means inside. Points on an edge count as inside.
   /// </summary>
   public static bool IsPointInPolygon(IList<Point> polygon, Rect polygonBounds, Point pt)
   {
      int counter = 0;
      Point p2 = pt.Clone();
      // The 50 units beyond XMax ensure the ray reaches past every edge of the polygon.
      p2.X = polygonBounds.XMax + 50;

      for (int i = 0; i < polygon.Count - 1; i++)
      {
         if (IsPointOnSegment(pt, polygon[i], polygon[i + 1]))
            return true;

         if (SegmentsIntersect(pt, p2, polygon[i], polygon[i + 1]))
            counter++;
      }

      // Checks the closing edge from the last point to the first, so the polygon need not repeat
      // its first point.
      if (IsPointOnSegment(pt, polygon[polygon.Count-1], polygon[0]))
         return true;

      if (SegmentsIntersect(pt, p2, polygon[polygon.Count-1], polygon[0]))
         counter++;

      return counter % 2 > 0;
   }


   /// <summary>
   /// Exact floating-point comparisons are used, so points that are only nearly on the segment
   /// return false.
   /// </summary>
   public static bool IsPointOnSegment(Point pt, Point p1, Point p2)
   {
      Rect bound = new Rect(p1, p2);

      if (pt.X >= bound.XMin && pt.X <= bound.XMax && 
         pt.Y >= bound.YMin && pt.Y <= bound.YMax)
      {
         if (p1.X == p2.X)
         {
            return pt.X == p1.X;
         }
         else if (p1.Y == p2.Y)
         {
            return pt.Y == p1.Y;
         }
         else if (pt.Equals(p1) || pt.Equals(p2))
         {
            return true;
         }
         else
         {
            // Cross-product test for collinearity, applied only once the point lies within the
            // segment's bounding box.
            return (pt.X - p1.X) * (p2.Y - p1.Y) == (pt.Y - p1.Y) * (p2.X - p1.X);
         }
      }
      else
      {
         return false;
      }
   }

   
   /// <summary>
   /// Check whether two segments cross each other.
   /// </summary>
   /// <param name="p1">First end of the first segment</param>
   /// <param name="p2">Second end of the first segment</param>
   /// <param name="p3">First endpoint of the second segment</param>
   /// <param name="p4">Second endpoint of the second segment</param>
   /// <returns>Returns if the segments cross.</returns>
   public static bool SegmentsIntersect(Point p1, Point p2, Point p3, Point p4)
   {
      // Orientation never returns 0, so collinear or touching cases count as one side; the <= 0
      // only matters for sign products.
      return Orientation(p1, p2, p3) * Orientation(p1, p2, p4) <= 0 &&
         Orientation(p3, p4, p1) * Orientation(p3, p4, p2) <= 0;
   }


   /// <summary>
   /// Gets on which side of the line (<paramref name="p1"/>, <paramref name="p2"/>)
   /// the point <paramref name="p3"/> lies.
   /// </summary>
   /// <returns>1 for a counter-clockwise turn, otherwise -1.</returns>
   public static int Orientation(Point p1, Point p2, Point p3)
   {
      double s1x = p2.X - p1.X;
      double s3x = p3.X - p1.X;
      double s1y = p2.Y - p1.Y;
      double s3y = p3.Y - p1.Y;
      // Compares the cross-product terms; a collinear point returns -1.
      if (s1x * s3y > s1y * s3x)
         return 1;
      else
         return -1;
   }

   /// <summary>
   /// Cheap bounding-box rejection first; large point sets are then reduced to points inside the
   /// overlap of the two boxes.
   /// </summary>
   public static bool ShapesIntersect(PolygonShape obj1, PolygonShape obj2)
   {
      if (!obj1.BoundingRect.Intersects(obj2.BoundingRect))
         return false;

      Rect intersection = obj1.BoundingRect.Intersect(obj2.BoundingRect);

      IList<Point> firstPoints = obj1.Points;
      IList<Point> secondPoints = obj2.Points;

      // Products are taken as long so that large counts cannot overflow; pairs above 60 * 60 =
      // 3600 trigger filtering.
      long testCount = (long)firstPoints.Count * (long)secondPoints.Count;
      if (testCount > 60 * 60 || testCount < 0)
      {
         firstPoints = FilterPointsByRect(firstPoints, intersection);
         secondPoints = FilterPointsByRect(secondPoints, intersection);
      }

      // Treated as intersecting only when some pair of vertices lies within 0.00001; edges that
      // cross without a shared vertex are not detected.
      return CheckPolygons(intersection, firstPoints, secondPoints);
   }

   /// <summary>
   /// Check whether two polygons intersect.
   /// </summary>
   /// <param name="bounds">Region to check</param>
   /// <param name="list1">Points of the first polygon</param>
   /// <param name="list2">Points of the second polygon</param>
   /// <returns></returns>
   private static bool CheckPolygons(Rect bounds, IList<Point> list1, IList<Point> list2)
   {
      long testCount = (long)list1.Count * (long)list2.Count;
      if (testCount > 60 * 60 || testCount < 0)
      {
         // Recursively splits the region into sub-rectangles until each pair of point lists is
         // small enough to compare pairwise.
         var subList = bounds.Divide();

         foreach (var quad in subList)
         {
            IList<Point> firstInQuad = FilterPointsByRect(list1, quad);
            IList<Point> secondInQuad = FilterPointsByRect(list2, quad);

            if (CheckPolygons(quad, firstInQuad, secondInQuad))
               return true;
         }

         return false;
      }

      // Either list being empty means there is nothing to compare.
      if (list1.Count * list2.Count == 0)
         return false;

      foreach (var pl1 in list1)
      {
         foreach (var pl2 in list2)
         {
            if (pl1.Distance(pl2) < 0.00001)
               return true;
         }
      }

      return false;
   }

   /// <summary>
   /// Return only those points that are inside given rectangle's region.
   /// </summary>
   /// <param name="pointList">All of polyglon points.</param>
   /// <param name="rect">Rectangle that filters.</param>
   /// <returns>List of filtered points.</returns>
   private static IList<Point> FilterPointsByRect(IList<Point> pointList, Rect rect)
   {
      IList<Point> result = new List<Point>();

      foreach (var point in pointList)
      {
         if (rect.ContainsPoint(point))
            result.Add(point);
      }

      return result;
   }

   /// <summary>
   /// Calculates the distance between point <paramref name="pt"/>
   /// and the polygon <paramref name="points"/>.
   /// </summary>
   public static double DistanceToPolyline(Point pt, IList<Point> points)
   {
      // The index of the nearest segment is discarded.
      int index = 0;
      return NearestSegmentDistance(pt, points, ref index);
   }


   /// <summary>
   /// Calculates the distance between point <paramref name="pt"/>
   /// and the polygon <paramref name="points"/>.
   /// </summary>
   public static double NearestSegmentDistance(Point pt, IList<Point> points, ref int index)
   {
      double dist;
      double res = double.MaxValue;

      index = 0;

      for (int i = 0; i < points.Count - 1; i++)
      {
         var p1 = points[i];
         var p2 = points[i + 1];
         dist = DistanceToSegment(pt, p1, p2);
         if (dist < res)
         {
            res = dist;
            index = i;
         }
      }

      return res;
   }


   /// <summary>
   /// Calculates the distance between point <paramref name="pt"/>
   /// and the segment (<paramref name="P1"/>, <paramref name="P2"/>).
   /// </summary>
   public static double DistanceToSegment(Point pt, Point P1, Point P2)
   {
      var collinear = NearestPointOnSegment(pt, P1, P2);

      return pt.Distance(collinear);
   }


   internal static Point NearestPointOnSegment(Point pt, Point p1, Point p2)
   {
      if (p1.X == p2.X && p1.Y == p2.Y)
         return p1;

      double abx = p2.X - p1.X;
      double aby = p2.Y - p1.Y;
      // Dot-product tests clamp to an endpoint when the projection falls outside the segment.
      if ((pt.X - p1.X) * abx + (pt.Y - p1.Y) * aby < 0)
         return p1;
      if ((p2.X - pt.X) * abx + (p2.Y - pt.Y) * aby < 0)
         return p2;

      // Find a perpendicular vector
      Vector normal = PerpendicularVector(new Vector(p1.X - p2.X, p1.Y - p2.Y));

      // Find a point forming a perpendicular line
      Point perp = new Point(pt.X + normal.X, pt.Y + normal.Y);

      // Find the intersection of the lines prependicular one to
      // the other
      return LineIntersection(p1, p2, pt, perp);
   }

   internal static Vector PerpendicularVector(Vector v)
   {
      // Rotates the vector 90 degrees clockwise; e.g. (1, 0) becomes (0, -1).
      return new Vector(v.Y, -v.X);
   }


   /// <summary>
   /// Check whether two lines (<paramref name="A1"/>, <paramref name="A2"/>)
   /// and (<paramref name="B1"/>, <paramref name="B2"/>) intersect.
   /// </summary>
   public static Point LineIntersection(Point A1, Point A2, Point B1, Point B2)
   {
      // Returns NaN coordinates when both lines are vertical.
      Point res = new Point(double.NaN, double.NaN);

      //parallel verticals
      if (A1.X == A2.X)
      {
         if (B1.X == B2.X)
         {
            return res;
         }
      }

      //verticals
      if (A1.X == A2.X)
      {
         // Lines are in slope-intercept form y = kx + b, so only A being vertical is handled here.
         double k2 = (B1.Y - B2.Y) / (B1.X - B2.X);
         double b2 = (B1.X * B2.Y - B2.X * B1.Y) / (B1.X - B2.X);
         res.X = A1.X;
         res.Y = k2 * res.X + b2;
         return res;
      }
      else if (B1.X == B2.X)
      {
         double k1 = (A1.Y - A2.Y) / (A1.X - A2.X);
         double b1 = (A1.X * A2.Y - A2.X * A1.Y) / (A1.X - A2.X);
         res.X = B1.X;
         res.Y = k1 * res.X + b1;
         return res;
      }

      double k11 = (A1.Y - A2.Y) / (A1.X - A2.X);
      double b11 = (A1.X * A2.Y - A2.X * A1.Y) / (A1.X - A2.X);

      double k22 = (B1.Y - B2.Y) / (B1.X - B2.X);
      double b22 = (B1.X * B2.Y - B2.X * B1.Y) / (B1.X - B2.X);

      // Parallel non-vertical lines divide by zero and give infinite or NaN coordinates.
      res.X = (b22 - b11) / (k11 - k22);
      res.Y = k11 * (b22 - b11) / (k11 - k22) + b11;

      return res;
   }


   internal static Rect BoundingRect(IList<Point> points)
   {
      // An empty list yields null rather than an empty rectangle.
      if (points.Count == 0)
         return null;

      double minx = double.MaxValue;
      double miny = double.MaxValue;
      double maxx = double.MinValue;
      double maxy = double.MinValue;

      foreach (var pt in points)
      {
         minx = Math.Min(pt.X, minx);
         miny = Math.Min(pt.Y, miny);
         maxx = Math.Max(pt.X, maxx);
         maxy = Math.Max(pt.Y, maxy);
      }

      return new Rect(minx, miny, maxx, maxy);
   }
   
}
