/*
 * Supplies the geometry and sorting pieces for placing labels around an ellipse, and
 * LabelPositioner ties them together. Its constructor builds one ProjectedEllipse whose rotation
 * is the start angle plus 90, then turns the input angles into an end, span and mid angle for each
 * slice. For each slice, a LeaderLine runs from a point on the ellipse to a point at an offset
 * from it, and a label box is placed at its outer end. Where needed, the box is moved so that no
 * corner falls inside the ellipse. Each box, its leader, its span and the shared ellipse become
 * one LabelPlacement. The comparers order such placements by leader length or angle, or order
 * points by one coordinate.
 */
using System;
using System.Collections.Generic;
using System.Windows;

#region Ellipse

/// <summary>
/// Holds the ellipse values; ContainsPoint and ContainsRect use only Center and the two radii,
/// never Rotation or Projection.
/// </summary>
internal class ProjectedEllipse
{
   private double radiusA;
   private double radiusB;
   private double projection;
   private double rotation;
   private Point center;

   /// <summary>
   /// Leaves both radii, projection and rotation at zero and Center at (0,0); LabelPositioner's
   /// default constructor uses this.
   /// </summary>
   public ProjectedEllipse()
   {
   }
   /// <summary>
   /// The float projection is widened to double and rotation starts at zero.
   /// </summary>
   public ProjectedEllipse(double ra, double rb, Point center, float proj)
   {
      projection = proj;
      radiusA = ra;
      radiusB = rb;
      rotation = 0;
      this.center = center;
   }
   /// <summary>
   /// LabelPositioner builds its one shared ellipse with this constructor, passing its start angle
   /// plus 90 as the rotation.
   /// </summary>
   public ProjectedEllipse(double ra, double rb, Point center, double proj, double angle)
   {
      projection = proj;
      radiusA = ra;
      radiusB = rb;
      rotation = angle;
      this.center = center;
   }
   public ProjectedEllipse(double ra, double rb, Point center)
   {
      projection = 0;
      radiusA = ra;
      radiusB = rb;
      rotation = 0;
      this.center = center;
   }
   public Point Center
   {
      get { return center; }
      set { center = value; }
   }
   public double Rotation
   {
      get { return rotation; }
      set { rotation = value; }
   }
   public double Projection
   {
      get { return projection; }
      set { projection = value; }
   }
   public double RadiusA
   {
      get { return radiusA; }
      set { radiusA = value; }
   }
   public double RadiusB
   {
      get { return radiusB; }
      set { radiusB = value; }
   }
   /// <summary>
   /// returns true if the point is inside the ellipse.
   /// </summary>
   /// <param name="pt"></param>
   /// <returns>true or false</returns>
   public Boolean ContainsPoint(Point pt)
   {
      // Axis-aligned ellipse test dx²/a² + dy²/b² < 1, so points exactly on the edge count as
      // outside. With a=10, b=5 and centre (0,0), point (6,3) gives 0.36+0.36=0.72, which is
      // inside, while (8,4) gives 1.28, which is outside.
      if ((pt.X - Center.X) * (pt.X - Center.X) / (RadiusA * RadiusA) + (pt.Y - Center.Y) * (pt.Y - Center.Y) / (RadiusB * RadiusB) < 1)
         return true;
      else
         return false;
   }
   /// <summary>
   /// returns bool true if at least one of four rect. points is in ellipse
   /// </summary>
   /// <param name="rc"></param>
   /// <returns>true if overlap</returns>
   public Boolean ContainsRect(Rect rc)
   {
      // Only the four corners are tested. A rect counts as overlapping only when at least one
      // corner lies strictly inside; an ellipse poking through an edge between corners is not
      // counted.
      if( !ContainsPoint(new Point(rc.X,rc.Y)))
         if(!ContainsPoint(new Point(rc.X + rc.Width, rc.Y)))
            if (!ContainsPoint(new Point(rc.X, rc.Y + rc.Height)))
               if (!ContainsPoint(new Point(rc.X + rc.Width, rc.Y + rc.Height)))
                  return false;

      return true;
   }
}
#endregion

#region SegmentLine
/// <summary>
/// A line section with a begin point, an end point, a point list, an angle and a float length.
/// Every constructor that sets the points works out the length from them, but later setting
/// beginPnt, endPnt or SetPoints does not update the length.
/// </summary>
internal class LeaderLine
{
   private Point beginPoint;
   private Point endPoint;
   /// <summary>
   /// Held by reference; the list constructor stores the caller's own list, so later changes to
   /// that list show here.
   /// </summary>
   private List<Point> pnts;
   /// <summary>
   /// Set only from constructor arguments or the setter, never derived from the two points.
   /// </summary>
   private double lineAngle;
   private float lineLength;

   /// <summary>
   /// Leaves the point list null and both points at (0,0).
   /// </summary>
   public LeaderLine()
   {
   }
   /// <summary>
   /// create LeaderLine from the ellipse point at the angle to the offset point
   /// </summary>
   /// <param name="angleSeg">double - segment angle</param>
   /// <param name="ellipse">ProjectedEllipse</param>
   /// <param name="offset">float - offset from the ellipse</param>
   public LeaderLine(double angleSeg, ProjectedEllipse ellipse, float offset)
   {
      // Begins on the ellipse and ends on the offset ellipse at the same angle, so the length is
      // the gap between the two curves at that angle.
      beginPnt = GeometryHelper.PointOnProjectedEllipse(angleSeg, ellipse);
      endPnt = GeometryHelper.PointOnOffsetEllipse(angleSeg, ellipse, offset);
      pnts = new List<Point>();
      pnts.Add(beginPnt);
      pnts.Add(endPnt);
      angle = angleSeg;
      // Plain Euclidean distance cast to float; for example, (0,0) to (3,4) gives 5.
      length = (float)Math.Sqrt((beginPnt.X-endPnt.X)*(beginPnt.X-endPnt.X) + (beginPnt.Y-endPnt.Y)*(beginPnt.Y-endPnt.Y));
   }
   /// <summary>
   /// create LeaderLine from pair of Points
   /// </summary>
   /// <param name="Begin">Point</param>
   /// <param name="End">Point</param>
   public LeaderLine(Point Begin, Point End)
   {
      beginPnt = Begin;
      endPnt = End;
      pnts = new List<Point>();
      pnts.Add(Begin);
      pnts.Add(End);
      // The angle is not computed from the two points and stays 0 here.
      angle = 0d;
      length = (float)Math.Sqrt((beginPnt.X-endPnt.X)*(beginPnt.X-endPnt.X) + (beginPnt.Y-endPnt.Y)*(beginPnt.Y-endPnt.Y));
   }
   /// <summary>
   /// constructor for LeaderLine section between the first and last point and angle of this line
   /// </summary>
   /// <param name="Pnts">points of the line</param>
   /// <param name="angle">angle of the line</param>
   public LeaderLine(List<Point> Pnts, double angle)
   {
      // Takes the first and last items, so the list needs at least one point; with one point,
      // begin equals end and the length is 0. Middle points do not count towards the length.
      beginPnt = Pnts[0];
      endPnt = Pnts[Pnts.Count-1];
      pnts = Pnts;
      this.angle = angle;
      length = (float)Math.Sqrt((beginPnt.X-endPnt.X)*(beginPnt.X-endPnt.X) + (beginPnt.Y-endPnt.Y)*(beginPnt.Y-endPnt.Y));
   }
   public LeaderLine(Point p, float angleSeg, ProjectedEllipse ellipse) 
   {
      beginPnt = p;
      angle = angleSeg;
      // Unlike the angle-and-offset constructor, this one ends on the ellipse itself and starts at
      // the given point.
      endPnt = GeometryHelper.PointOnProjectedEllipse(angleSeg, ellipse);
      List<Point> points = new List<Point>();
      points.Add(beginPnt); 
      points.Add(endPnt);
      pnts = points;
      length = (float)Math.Sqrt((beginPnt.X - endPnt.X) * (beginPnt.X - endPnt.X) + (beginPnt.Y - endPnt.Y) * (beginPnt.Y - endPnt.Y));
   }
   /// <summary>
   ///   determine end point from begin point, angle and offset from the ellipse
   ///   create LeaderLine section from begin to end, Angle, Length, and list Points
   /// </summary>
   /// <param name="Begin">Point - begin point</param>
   /// <param name="angleSeg">float - segment angle</param>
   /// <param name="ellipse">ProjectedEllipse</param>
   /// <param name="len">float - offset from the ellipse</param>
   public LeaderLine(Point Begin, float angleSeg, ProjectedEllipse ellipse, float len)
   {
      beginPnt = Begin;
      angle = angleSeg;
      // The end lies on the offset ellipse, while the begin point is whatever the caller passes.
      endPnt = GeometryHelper.PointOnOffsetEllipse(angleSeg, ellipse, len);
      List<Point> points = new List<Point>();
      points.Add(beginPnt);
      points.Add(endPnt);
      pnts = points;
      length = (float)Math.Sqrt((beginPnt.X - endPnt.X) * (beginPnt.X - endPnt.X) + (beginPnt.Y - endPnt.Y) * (beginPnt.Y - endPnt.Y));

   }
   /// <summary>
   /// Gets sets length of label line
   /// </summary>
   public float length
   {
      get { return lineLength; }
      set { lineLength = value; }
   }
   /// <summary>
   /// set list points for segment section
   /// </summary>
   public List<Point> SetPoints
   {
      // Replaces only the list; begin, end and length keep their old values.
      set { pnts = value; }
   }
   /// <summary>
   /// gets points that define segment line section
   /// </summary>
   public List<Point> GetPoints
   {
      get { return pnts; }
   }
   public double angle
   {
      get { return lineAngle; }
      set { lineAngle = value; }
   }
   public Point beginPnt
   {
      get { return beginPoint; }
      set { beginPoint = value; }
   }
   public Point endPnt
   {
      get { return endPoint; }
      set { endPoint = value; }
   }
}
#endregion

#region CrossInfo
/// <summary>
/// One is created for each LabelPlacement. Both lists start empty, and CrossedLabels starts at the
/// default value of CrossState.
/// </summary>
internal class CrossingInfo
{
   private List<LabelPlacement> crossedPrv;
   private List<LabelPlacement> crossedN;
   private CrossState crossedLabels;

   public CrossingInfo()
   {
      crossedPrv = new List<LabelPlacement>();
      crossedN = new List<LabelPlacement>();
   }
   public List<LabelPlacement> CrossedPrvs
   {
      get { return crossedPrv;}
      set { crossedPrv = value; }
   }
   public List<LabelPlacement> CrossedNext
   {
      get 
      {
         return crossedN;
      }
      set
      {
         crossedN = value;
      }
   }
   public CrossState CrossedLabels
   {
      get { return crossedLabels; }
      set { crossedLabels = value; }
   }
}
#endregion

#region IComparers

#region PointComparer
/// <summary>
/// Orders points by a single coordinate. Points with the same value on that axis compare as 0 even
/// if the other coordinate differs, so sorting them is not stable in that order.
/// </summary>
internal class PointComparer : IComparer<Point>
{
   private SortAxis dir;

   public enum SortAxis
   {
      ByXAscending,
      ByXDescending,
      ByYAscending,
      ByYDescending
   };
   public PointComparer()
   {
      dir = SortAxis.ByXAscending;
   }
   public PointComparer(SortAxis d)
   {
      dir = d;
   }
   public int Compare(System.Windows.Point x, System.Windows.Point y)
   {
      // Point equality compares both X and Y, so only identical points take this early return.
      if (x == y)
      {
         return 0;
      }
      Point xV,yV;
      xV = x; 
      yV = y;
      if (dir == SortAxis.ByXAscending)
      {
         return Comparer<double>.Default.Compare(xV.X, yV.X);
      }
      else if (dir == SortAxis.ByYAscending)
      {
         return Comparer<double>.Default.Compare(xV.Y, yV.Y); 
      }
      else if (dir == SortAxis.ByXDescending)
      {
         // Descending swaps the arguments; with x.X=2 and y.X=5, ascending gives -1 and descending
         // gives 1.
         return Comparer<double>.Default.Compare(yV.X, xV.X);
      }
      else
      {
         // Handles ByYDescending.
         return Comparer<double>.Default.Compare(yV.Y, xV.Y);
      }
   }
}
#endregion
#region LabelLengthComparer
/// <summary>
/// Orders placements by Link.length, longest first unless Ascending is chosen. The same reference
/// compares as 0, and null sorts before any non-null item. A non-null item must have a non-null
/// Link.
/// </summary>
internal class LabelLengthComparer : IComparer<LabelPlacement>
{
   private LengthOrder dir;

   public enum LengthOrder
   {
      Descending,
      Ascending
   };
   public LabelLengthComparer()
   {
      dir = LengthOrder.Descending;
   }
   public LabelLengthComparer(LengthOrder d)
   {
      dir = d;
   }
   public int Compare(LabelPlacement x, LabelPlacement y)
   {
      if (x == y)
      {
         return 0;
      }
      if (x == null)
      {
         return -1;
      }
      if (y == null)
      {
         return 1;
      }
     LabelPlacement a = x;
     LabelPlacement b = y;
     float lenA, lenB;
     lenA = a.Link.length;
     lenB = b.Link.length;
     if (dir == LengthOrder.Ascending)
     {
       return Comparer<float>.Default.Compare(lenA, lenB);
     }
     else
     {
       return Comparer<float>.Default.Compare(lenB, lenA);
     }
   }
}
#endregion
#region AngleComparer
/// <summary>
/// Orders placements by raw leader angle or by the angle after adding the ellipse rotation and
/// passing it through NormalizeAngle.
/// </summary>
internal class AngleComparer : IComparer<LabelPlacement>
{
   private AngleOrder dir;

   public enum AngleOrder
   {
      ByAngle,
      ByAngleDescending,
      ByNormalizedAngle,
      ByNormalizedAngleDescending
      
   };
   public AngleComparer()
   {
      dir = AngleOrder.ByAngle;
   }
   public AngleComparer(AngleOrder d)
   {
      dir = d;
   }
   public int Compare(LabelPlacement x, LabelPlacement y)
   {
      if (x == y)
      {
         return 0;
      }
      if (x == null)
      {
         return -1;
      }
      if (y == null)
      {
         return 1;
      }
     LabelPlacement a = x;
     LabelPlacement b = y;
     double angA ,angB, angANorm, angBNorm;
     angA = a.Link.angle;
     angB = b.Link.angle;
     // Both normalized values are computed before the order is checked, so every non-null compared
     // placement needs a non-null eInfo, even for ByAngle.
     angANorm = GeometryHelper.NormalizeAngle(a.Link.angle + a.eInfo.Rotation);
     angBNorm = GeometryHelper.NormalizeAngle(b.Link.angle + b.eInfo.Rotation);

     if (dir == AngleOrder.ByAngle)
     {
       return Comparer<double>.Default.Compare(angA, angB);
     }
     if (dir == AngleOrder.ByAngleDescending)
     {
       return Comparer<double>.Default.Compare(angB, angA);
     }
     else if (dir == AngleOrder.ByNormalizedAngle)
     {
       return Comparer<double>.Default.Compare(angANorm, angBNorm);
     }
     else
     {
       // Handles ByNormalizedAngleDescending.
       return Comparer<double>.Default.Compare(angBNorm, angANorm);
     }
   }
}
#endregion
#endregion

#region LabelPositioner
internal class LabelPositioner
{
   private double[] aangles;
   /// <summary>
   /// Row 0 is read as distW and row 1 as distH. Each label Rect takes distH as its width and distW
   /// as its height, and the array needs a column for every angle.
   /// </summary>
   private double[,] ddistance;
   private Point center;
   private double sma;
   private double smb;
   private float projection;
   private float rotation;
   private float length;
   private ProjectedEllipse einfo;
   private List<LabelPlacement> labels;

   /// <summary>
   /// Leaves the label list empty and the ellipse at all zeros.
   /// </summary>
   public LabelPositioner()
   {
      aangles = new double[1];
      aangles[0] = 0d;
      ddistance = new double[1, 1];
      ddistance[0, 0] = 0d;
      center = new Point(0d, 0d);
      sma = 0d;
      smb = 0d;
      projection = 0f;
      rotation = 0f;
      length = 0f;
      einfo = new ProjectedEllipse();
      labels = new List<LabelPlacement>();
   }

   public LabelPositioner (double[] angles, double[,] distance, Point center, double sema, double semb, float projection, float startAngle, float slength)
   {
       aangles = angles; 
       ddistance = distance;
       this.center = center;
       sma = sema;
       smb = semb;
       this.projection = projection;
       // For example, a start angle of 0 gives an ellipse rotation of 90.
       rotation = startAngle + 90f;
       length = slength;
       // This one ellipse instance is passed to every LabelPlacement, so all placements share it.
       einfo = new ProjectedEllipse(sma, smb, this.center, (double)this.projection, (double)rotation);
       // Labels are computed once here; no member recomputes them later.
       this.labels = calculateSegmentLines(aangles, ddistance, length, einfo);
   }
   
   /// <summary>
   /// Turns the input angles into cumulative ends (angles) and spans (angles2). It then builds one
   /// leader and one label box for each slice, in input order.
   /// </summary>
   private List<LabelPlacement> calculateSegmentLines(double[] angles, double[,] distance,float len, ProjectedEllipse einfo)
   {

   List<LabelPlacement> retList = new List<LabelPlacement>();
    double[] angles2 = new double[angles.Length];
    double cangle = 0;

    #region compute angles
    foreach (double an in angles) cangle += an;
    // If the input does not sum to 360 it is taken as cumulative end angles, and spans are the
    // differences, e.g. 90,200,360 gives 90,110,160. If it does sum to 360 it is taken as spans
    // and turned into ends in a new array, e.g. 90,110,160 gives 90,200,360.
    if (cangle != 360d)
    {
      angles2[0] = angles[0];
      for (int i = 1; i < angles.Length; i++)
      {
        angles2[i] = angles[i] - angles[i - 1];
      }
    }
    else
    {
      // angles2 keeps a copy of the spans, and angles gets a new array holding the cumulative
      // ends.
      angles2 = (double[])angles.Clone();
      // Only the local variable gets the new array; the caller's array keeps the spans.
      angles = new double[angles2.Length];
      double cPos = 0;
      for (int i = 0; i < angles.Length; i++)
      {
        cPos += angles2[i];
        angles[i] = cPos;
      }
    }
    #endregion
    #region compute segment lines and labels
    for (int i = 0; i < angles.Length; i++)
    {
      // The mid angle is the end minus half the span. With ends 90, 200, 360 and spans 90, 110,
      // 160, slice 1 gives 200 - 55 = 145.
      double tmp = angles[i] - angles2[i] / 2d;

      //here we construct the segment and then calculate the rect for the label.
      double distH = distance[1, i];
      double distW = distance[0, i];
      double wOffset = 0d,hOffset = 0d;

      Point pEllipse,pEllipseWithOffset;
      pEllipseWithOffset = GeometryHelper.PointOnOffsetEllipse(tmp, einfo, len);
      pEllipse = GeometryHelper.PointOnProjectedEllipse(tmp, einfo);
      int slAnglePosNoPrev;
      if (i == 0)
      {
        // Slice 0 takes the last slice's end as its start, so the start wraps around the circle.
        slAnglePosNoPrev = angles.Length - 1;
      }
      else
      {
        slAnglePosNoPrev = i - 1;
      }
      // The start and end of the slice, each with the ellipse rotation added.
      double slAnglePrevN = GeometryHelper.NormalizedAngleSum(angles[slAnglePosNoPrev], einfo.Rotation);
      double slAngleN = GeometryHelper.NormalizedAngleSum(angles[i], einfo.Rotation);
      // Catches slices whose rotated start lies below 260 while their end reaches 280, or whose
      // start lies below 80 while their end reaches 100. For example, a start of 255 and an end of
      // 285 meet the first test and set sign to -1.
      if ((slAnglePrevN < 260 && slAngleN >= 280) || (slAnglePrevN < 80 && slAngleN >= 100))
      {
        int sign = 1;

        if ((slAnglePrevN < 260 && slAngleN >= 280))
        {
          sign = -1;
        }

        // An alternative point is taken at the rotated mid angle with the projection halved and no
        // offset. It replaces the ellipse point only when ContainsPoint finds it outside.
        Point pEllipseExteriour = GeometryHelper.PointOnEllipse(tmp + einfo.Rotation, einfo.RadiusA, einfo.RadiusB, einfo.Center, einfo.Projection / 2d, 0f);

        if (!einfo.ContainsPoint(pEllipseExteriour))
        {
          pEllipse = pEllipseExteriour;
          pEllipseWithOffset = GeometryHelper.PointOnEllipse(tmp + einfo.Rotation, einfo.RadiusA, einfo.RadiusB, einfo.Center, einfo.Projection / 2d, sign * len);
        }
        
        // The box may later move vertically by half of distW, which is its height.
        hOffset = distW / 2d;
      }
      // A slice whose rotated ends straddle 180 may move horizontally by half of distH, which is
      // its width.
      if (slAnglePrevN < 180 && slAngleN > 180 )
      {
        wOffset = distH / 2d;
      }

      // This second test uses unnormalized sums, and slice 0 takes 0 as its start instead of
      // wrapping. With rotation 90 and ends 250 and 290, the sums 340 and 380 cross 360.
      slAnglePrevN = (i == 0 ? 0 : angles[slAnglePosNoPrev]) + einfo.Rotation;
      slAngleN = angles[i] + einfo.Rotation;
      if ((slAnglePrevN < 360 && slAngleN > 360) || (slAnglePrevN < 0 && slAngleN > 0))
      {
        wOffset = distH / 2d;
      }

      // The leader keeps the unrotated mid angle, and LabelPlacement adds the rotation when it
      // classifies sides.
      LeaderLine slFull = new LeaderLine(new List<Point>() { pEllipse, pEllipseWithOffset }, tmp);
      double x, y;
      double llx, lly;
      int dirX = -1, dirY = -1;

      llx = slFull.endPnt.X;
      lly = slFull.endPnt.Y;

      // When the leader end is left of the centre, the box is set wholly to its left, and dirX
      // becomes +1 so the offset moves it back right. With end X=100, centre X=150 and width 40,
      // llx is 60, and an offset of 20 gives x=80, which centres the box on the end point.
      if (slFull.endPnt.X < einfo.Center.X)
      {
        llx = slFull.endPnt.X - distH;
        dirX = 1;
      }
      // Ends at or above the centre (smaller Y) put the box wholly above them, and dirY=+1 pulls
      // it back down by any offset.
      if (slFull.endPnt.Y <= einfo.Center.Y)
      {
        lly = slFull.endPnt.Y - distW;
        dirY = 1;
      }


      // Positions are tried in a fixed order: both offsets, then the vertical one only, then the
      // horizontal one only. The first position with no corner inside the ellipse wins; offsets
      // that were never triggered are zero, so some tries give the same rect.
      if (!einfo.ContainsRect(new Rect(llx + dirX * wOffset, lly + dirY * hOffset, distH, distW)))
      {
        x = llx + dirX * wOffset;
        y = lly + dirY * hOffset;
      }
      else
        if (!einfo.ContainsRect(new Rect(llx, lly + dirY * hOffset, distH, distW)))
        {
          x = llx;
          y = lly + dirY * hOffset;
        }
        else
        {
          if (!einfo.ContainsRect(new Rect(llx + dirX * wOffset, lly, distH, distW)))
          {
            x = llx + dirX * wOffset;
            y = lly;
          }
          else
          {
            x = llx;
            // When all three tests fail, the box keeps its base position without the extra
            // offsets.
            y = lly;
          }
        }


      // The span angles2[i] becomes the placement's SegmentAngle, and its constructor derives the
      // label sides from the leader angle plus the rotation.
      LabelPlacement linkN = new LabelPlacement(new Rect(x, y, distH, distW), slFull, angles2[i], einfo);
      retList.Add(linkN);
    }
    #endregion 
   return retList;
   }

   #region Accesors
   /// <summary>
   /// returns labels LabelPlacement list
   /// </summary>
   public List<LabelPlacement> Labels
   {
     // Returns the internal list itself, so changes made by callers show here.
     get { return labels; }
   }

   /// <summary>
   /// Returns the offset length passed to the constructor, or 0 after the default constructor.
   /// </summary>
   public float InitLength 
   {get {return length;}
   }
   #endregion
}
#endregion 
