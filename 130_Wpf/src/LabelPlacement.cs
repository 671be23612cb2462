using System.Collections.Generic;
using System.Windows;

#region Link
/// <summary>
/// One label box with its leader line, the slice span it belongs to and the side of the ellipse it
/// sits on, used for overlap tests between labels.
/// </summary>
internal class LabelPlacement
{
   private double surface;
   private Rect rect;
   private LeaderLine segment;
   private LeaderLine beginSegmentLine;
   private LeaderLine endSegmentLine;
   private double segmentAngle;
   private CrossingInfo cInfo;
   private LabelSide xLabelPosition;
   private LabelSide yLabelPosition;
   private AxisKind orientation;
   private ProjectedEllipse einfo;
   private bool detached;

   public LabelPlacement(Rect rc, LeaderLine seg)
   {
      // Area of the label box, cached at construction; later changes to Bounds do not update it.
      surface = rc.Height * rc.Width;
      rect = rc;
      segment = seg;
      SegmentAngle = 0f;
      // Reads einfo.Rotation when einfo is set; the two constructors without an ellipse argument
      // reach it with einfo still null, and then no rotation is applied.
      getQuadPostions(seg);
      CrossInfo = new CrossingInfo();
      detached = false;
   }
   public LabelPlacement(Rect rc, LeaderLine seg, float angle)
   {
      surface = rc.Height * rc.Width;
      rect = rc;
      segment = seg;
      SegmentAngle = angle;
      getQuadPostions(seg);
      CrossInfo = new CrossingInfo();
      detached = false;
   }
   /// <summary>
   /// The only constructor that sets the ellipse before side detection runs.
   /// </summary>
   public LabelPlacement(Rect rc, LeaderLine seg,double angle,ProjectedEllipse e)
   {
      einfo = e;
      surface = rc.Height * rc.Width;
      rect = rc;
      segment = seg;
      SegmentAngle = angle;
      getQuadPostions(seg);
      CrossInfo = new CrossingInfo();
      detached = false;
   }
   /// <summary>
   ///  determine label sides and orientation from segment angle
   /// </summary>
   /// <param name="seg">leader line</param>
   private void getQuadPostions(LeaderLine seg)
   {
      // Sides are decided on the angle after adding the chart rotation, so the same slice angle
      // can land on a different side once the chart is rotated.
      double angle = GeometryHelper.NormalizedAngleSum(seg.angle, einfo == null ? 0 : einfo.Rotation);

      // Exactly 180 counts as right, so a label at the bottom turning point stays with the right
      // half.
      if (angle <= 180)
      {
         HorizontalSide = LabelSide.right;
      }
      else
      {
         HorizontalSide = LabelSide.left;
      }
      
      // Both 90 and 270 fall to top here, because the bounds are strict.
      if (angle < 90 || angle > 270)
      {
         VerticalSide = LabelSide.bottom;
      }
      else
      {
         VerticalSide = LabelSide.top;
      }

      // The vertical bands are not symmetric: 45..145 is 100 degrees wide while 215..315 is 100 as
      // well but centred 80 degrees further on, so a label at 150 counts as horizontal and one at
      // 140 as vertical.
      if ((45 <= angle && angle <= 145) || (215 <= angle && angle <= 315) )
      {
         Orientation = AxisKind.vertical;
      }
      else
      {
         Orientation = AxisKind.horizontal;
      }
   }
   /// <summary>
   /// determine if two labels overlap
   /// </summary>
   /// <param name="cl">label we check for overlap</param>
   /// <returns>true if overlap</returns>
   public bool IntersectsWith(LabelPlacement cl)
   {
      bool intersect = false;
      // Attached labels only compare boxes; a detached label also tests the wedge lines of this
      // label's slice against this box.
      if (!cl.Detached)
      {
         intersect = Bounds.IntersectsWith(cl.Bounds);
         return intersect;
      }
      // if cl is a detached label check for overlap of the segment lines
      intersect = IntersectsDetached(cl);


      return intersect;
   }
   /// <summary>
   /// determine if two labels overlap, checking the lines that bound
   /// this label's segment against the label bounds
   /// </summary>
   /// <param name="cl">LabelPlacement we check against</param>
   /// <param name="lp">List<Point> for intersection points</param>
   /// <returns>true if overlap</returns>
   public bool CollectCrossings(LabelPlacement cl, List<Point> lp)
   {
      // The slice is bounded by the rays at Link.angle ± SegmentAngle/2; for example Link.angle 60
      // and SegmentAngle 30 give edge rays at 45 and 75. The first edge point lies on the ellipse
      // and the second on the ellipse pushed outward by 1.
      Point fPoint = GeometryHelper.PointOnProjectedEllipse(Link.angle - (SegmentAngle/2d), eInfo);
      Point fPointS = GeometryHelper.PointOnOffsetEllipse(Link.angle + (SegmentAngle / 2d), eInfo, 1f);

      LeaderLine fSegOne = new LeaderLine(eInfo.Center, fPoint);
      LeaderLine fSegThree ;
      // These lines join each slice edge to the other label's leader end, closing two triangles
      // that reach from this slice out to the other label.
      LeaderLine fSegovp = new LeaderLine(fPoint, cl.Link.endPnt);
      LeaderLine fSegovpS = new LeaderLine(cl.Link.endPnt, fPointS);

      fSegThree = new LeaderLine(eInfo.Center, fPointS);

      // Any one crossing or box overlap counts as overlap; when there is one, all four lines are
      // scanned to collect every crossing point.
      if (IntersectsBounds(fSegOne) || IntersectsBounds(fSegovp) || IntersectsBounds(fSegThree) || IntersectsBounds(fSegovpS) || Bounds.IntersectsWith(cl.Bounds))
      {
         // Points are appended to lp and never cleared, so the caller owns the list and any
         // earlier contents remain.
         this.CollectBoundaryCrossings(fSegOne, lp);
         this.CollectBoundaryCrossings(fSegovp, lp);
         this.CollectBoundaryCrossings(fSegThree, lp);
         this.CollectBoundaryCrossings(fSegovpS, lp);
         return true;

      }
      else
      {
         return false;
      }
   }
   /// <summary>
   /// determine if overlap between this instance and cl 
   /// </summary>
   /// <param name="cl">LabelPlacement no intersection points added</param>
   /// <returns>bool true if overlap</returns>
   public bool IntersectsDetached(LabelPlacement cl)
   {
      Point fPoint = GeometryHelper.PointOnProjectedEllipse(Link.angle - (SegmentAngle/2d), eInfo);
      Point fPointS = GeometryHelper.PointOnOffsetEllipse(Link.angle + (SegmentAngle / 2d), eInfo, 1f);

      LeaderLine fSegOne = new LeaderLine(eInfo.Center, fPoint);
      LeaderLine fSegThree ;
      LeaderLine fSegovp = new LeaderLine(fPoint, cl.Link.endPnt);
      LeaderLine fSegovpS = new LeaderLine(cl.Link.endPnt, fPointS);

      fSegThree = new LeaderLine(eInfo.Center, fPointS);

      if (IntersectsBounds(fSegOne) || IntersectsBounds(fSegovp) || IntersectsBounds(fSegThree) || IntersectsBounds(fSegovpS) || Bounds.IntersectsWith(cl.Bounds))
      {  
         return true;

      }
      else
      {
         return false;
      }
   }
   /// <summary>
   /// determines if the label bounds have an intersection with the leader line
   /// and collects the intersection points
   /// </summary>
   /// <param name="segLine">leader line</param>
   /// <param name="intersectionPoints">List<Point> for intersection points</param>
   /// <returns>true if intersections else false</returns>
   public bool CollectBoundaryCrossings(LeaderLine segLine, List<Point> intersectionPoints)
   {
      // Bounds.Y is the smaller coordinate in WPF, so leftTop here is the lower left corner on
      // screen; the names follow a y-up frame.
      Point leftTop = new Point(Bounds.X, Bounds.Bottom);
      Point leftBottom = new Point(Bounds.X, Bounds.Y);
      Point rightTop = new Point(Bounds.Right, Bounds.Y);
      Point rightBottom = new Point(Bounds.Right, Bounds.Bottom);

      List<Point> p1 = new List<Point>();
      p1.Add(leftTop);
      p1.Add(leftBottom);

      // These four lines are Rect edges taken in pairs: left side, top to bottom; a diagonal from
      // the lower-left corner named leftBottom to rightTop; the right side; and the bottom from
      // right to left.
      List<Point> p2 = new List<Point>();
      p2.Add(leftBottom);
      p2.Add(rightTop);

      List<Point> p3 = new List<Point>();
      p3.Add(rightTop);
      p3.Add(rightBottom);

      List<Point> p4 = new List<Point>();
      p4.Add(rightBottom);
      p4.Add(leftTop);

      // The angle given to each box edge is only a label and is not used to find crossings.
      LeaderLine sOne = new LeaderLine(p1, 0d);
      LeaderLine sTwo = new LeaderLine(p2, 90d);
      LeaderLine sThree = new LeaderLine(p3, 0d);
      LeaderLine sFour = new LeaderLine(p4, 90d);

      if (GeometryHelper.SegmentsCross(sOne, segLine) || GeometryHelper.SegmentsCross(sTwo, segLine) || GeometryHelper.SegmentsCross(sThree, segLine) || GeometryHelper.SegmentsCross(sFour, segLine))
      {
         // A single Point is passed by value to each call, so whatever iPoint holds when it is
         // added comes from this method, not from the intersection call.
         Point iPoint = new Point(0d,0d);

         if (GeometryHelper.SegmentsIntersect(sOne, segLine, iPoint))
            intersectionPoints.Add(iPoint);
         if (GeometryHelper.SegmentsIntersect(sTwo, segLine, iPoint))
            intersectionPoints.Add(iPoint);
         if (GeometryHelper.SegmentsIntersect(sThree, segLine, iPoint))
            intersectionPoints.Add(iPoint);
         if (GeometryHelper.SegmentsIntersect(sFour, segLine, iPoint))
            intersectionPoints.Add(iPoint);


         return true;
      }


      return false;
   }
   /// <summary>
   /// determines if the label bounds have an intersection with the leader line
   /// </summary>
   /// <param name="segLine">leader line</param>
   /// <returns>true if intersections else false</returns>
   public bool IntersectsBounds(LeaderLine segLine)
   {
      Point leftTop = new Point(Bounds.X, Bounds.Bottom);
      Point leftBottom = new Point(Bounds.X, Bounds.Y);
      Point rightTop = new Point(Bounds.Right, Bounds.Y);
      Point rightBottom = new Point(Bounds.Right, Bounds.Bottom);

     List<Point> p1 = new List<Point>();
     p1.Add(leftTop);
     p1.Add(leftBottom);

     List<Point> p2 = new List<Point>();
     p2.Add(leftBottom);
     p2.Add(rightTop);

     List<Point> p3 = new List<Point>();
     p3.Add(rightTop);
     p3.Add(rightBottom);

     List<Point> p4 = new List<Point>();
     p4.Add(rightBottom);
     p4.Add(leftTop);

     LeaderLine sOne = new LeaderLine(p1, 0d);
     LeaderLine sTwo = new LeaderLine(p2, 90d);
     LeaderLine sThree = new LeaderLine(p3, 0d);
     LeaderLine sFour = new LeaderLine(p4, 90d);

     if (GeometryHelper.SegmentsCross(sOne, segLine) || GeometryHelper.SegmentsCross(sTwo, segLine) || GeometryHelper.SegmentsCross(sThree, segLine) || GeometryHelper.SegmentsCross(sFour, segLine))
         return true;

      return false;
   }
   public LeaderLine BeginSegmentLine
   {
      get { return beginSegmentLine; }
      set { beginSegmentLine = value; }
   }
   public LeaderLine EndSegmentLine
   {
      get { return endSegmentLine; }
      set { endSegmentLine = value; }
   }
   public double SegmentAngle
   {
      get { return segmentAngle; }
      set { segmentAngle = value; }
   }

   public ProjectedEllipse eInfo
   {
      get { return einfo; }
      set { einfo = value; }
   }

   public AxisKind Orientation
   {get {return orientation;}
   set {orientation = value;}
   }

   public LabelSide HorizontalSide
   {get { return xLabelPosition; }
   set { xLabelPosition = value; }
   }

   public LabelSide VerticalSide
   {
      get { return yLabelPosition; }
      set { yLabelPosition = value; }
   }

   public double Surface
   {
      get { return surface; }
      set { surface = value; }
   }

   public Rect Bounds
   {
      get { return rect; }
      set { rect = value; }
   }

   public CrossingInfo CrossInfo
   {
      get { return cInfo; }
      set { cInfo = value; }
   }

   public LeaderLine Link
   {
      get { return segment; }
      set { segment = value; }
   }

   public bool Detached
   {
      get {return detached; }
      set {detached = value; }
   }
}
#endregion 

#region Zone

/// <summary>
/// Buckets labels into 45 degree sectors of their rotated angle, each named by its upper bound;
/// angles outside 0..316 go to the dispersion zone.
/// </summary>
internal class LabelSectors
{
   private List<LabelPlacement> sector45;
   private List<LabelPlacement> sector90;
   private List<LabelPlacement> sector135;
   private List<LabelPlacement> sector180;
   private List<LabelPlacement> sector225;
   private List<LabelPlacement> sector270;
   private List<LabelPlacement> sector315;
   private List<LabelPlacement> dispersionZone;

   public LabelSectors()
   {
      sector45 = new List<LabelPlacement>();
      sector90 = new List<LabelPlacement>();
      sector135 = new List<LabelPlacement>();
      sector180 = new List<LabelPlacement>();
      sector225 = new List<LabelPlacement>();
      sector270 = new List<LabelPlacement>();
      sector315 = new List<LabelPlacement>();
      dispersionZone = new List<LabelPlacement>();
   }

   /// <summary>
   /// returns the alignment for the sector number
   /// </summary>
   /// <param name="quadPos">int - sector number (45,90,135,...)</param>
   /// <returns>alignment of the sector</returns>
   public CrossState AlignmentForAngle(int quadPos)
   {
      if (quadPos <= 135)
      {
         if (quadPos == 45)
         return CrossState.RIGHT;

         if (quadPos == 90)
         return CrossState.LEFT;

         if (quadPos == 135)
         return CrossState.RIGHT;
      }
      else
      {
         if (quadPos == 180)
         return CrossState.LEFT;

         if (quadPos == 225)
         return CrossState.RIGHT;

         if (quadPos == 270)
         return CrossState.LEFT;

         if (quadPos == 315)
         return CrossState.RIGHT;
      }

      return CrossState.LEFT;
   }

   /// <summary>
   ///  returns the alignment of the sector the label belongs to
   /// </summary>
   /// <param name="cl">LabelPlacement to calculate the sector for</param>
   /// <returns>alignment of the label's sector</returns>
   public CrossState AlignmentOf(LabelPlacement cl)
   {
      // Same mapping as AlignmentForAngle, but it first derives the sector from the label's
      // rotated angle.
      double angle = GeometryHelper.NormalizedAngleSum(cl.Link.angle, cl.eInfo.Rotation);
      int pQuad = IdentifyZone(angle);

      if (pQuad <= 135)
      {
         if (pQuad == 45)
         {
            return CrossState.RIGHT;
         }

         if (pQuad == 90)
         {
            return CrossState.LEFT;
         }

         if (pQuad == 135)
         {
            return CrossState.RIGHT;
         }
      }
      else
      {
         if (pQuad == 180)
         {
            return CrossState.LEFT;
         }

         if (pQuad == 225)
         {
            return CrossState.RIGHT;
         }

         if (pQuad == 270)
         {
            return CrossState.LEFT;
         }

         if (pQuad == 315)
         {
            return CrossState.RIGHT;
         }
      }

      return CrossState.LEFT;
   }
   /// <summary>
   /// puts each label into the sector of its normalized angle
   /// </summary>
   /// <param name="ListOfCrLinks">List LabelPlacement - to set into sectors</param>
   public void DistributeLabels(List<LabelPlacement> ListOfCrLinks)
   {
      // Labels are appended in list order, so each sector keeps its input order until it is sorted
      // elsewhere; calling this twice adds duplicates.
      foreach (LabelPlacement cl in ListOfCrLinks)
      {
         // calculate normalized (rotated) angle 
         double angle = GeometryHelper.NormalizedAngleSum(cl.Link.angle, cl.eInfo.Rotation);
         int pQuad = IdentifyZone(angle);
         GetZoneFromQuadPos(pQuad, cl);
      }
   }
   /// <summary>
   /// Identifies sector number from parameter 
   /// </summary>
   /// <param name="angle">double - link angle to identify the sector</param>
   /// <returns>int quadNum</returns>
   private int IdentifyZone(double angle)
   {
      int quadNum;
      if (0d <= angle && angle < 45d)
      {
         quadNum = 45;
      }
      else if (45d <= angle && angle < 90d)
      {
         quadNum = 90;
      }
      else if (90d <= angle && angle < 135d)
      {
         quadNum = 135;
      }
      else if (135d <= angle && angle < 180d)
      {
         quadNum = 180;
      }
      else if (180d <= angle && angle < 225d)
      {
         quadNum = 225;
      }
      else if (225d <= angle && angle < 270d)
      {
         quadNum = 270;
      }
      else if (270d <= angle && angle < 316d)
      {
         quadNum = 315;
      }
      else
      {
         // 360 has no named sector of its own and so always goes to the dispersion zone.
         quadNum = 360;
      }

      return quadNum;
   }
   /// <summary>
   /// adds the label to the sector of the sector number,
   /// labels outside the known sectors go to the dispersion zone
   /// </summary>
   /// <param name="pQuad">int - sector number (45,90,135,...)</param>
   /// <param name="cl">LabelPlacement - to set into the sector</param>
   /// <returns>List LabelPlacement - the sector</returns>
   private List<LabelPlacement> GetZoneFromQuadPos(int pQuad, LabelPlacement cl)
   {
      switch (pQuad)
      {
         case 45:
            sector45.Add(cl);
            break;
         case 90:
            sector90.Add(cl);
            break;
         case 135:
            sector135.Add(cl);
            break;
         case 180:
            sector180.Add(cl);
            break;
         case 225:
            sector225.Add(cl);
            break;
         case 270:
            sector270.Add(cl);
            break;
         case 315:
            sector315.Add(cl);
            break;
         default:
            dispersionZone.Add(cl);
            break;
      }

      // Returns the live sector list, not a copy.
      return GetSector(pQuad);
   }
   /// <summary>
   /// returns the sector of the sector number,
   /// or the dispersion zone for other numbers
   /// </summary>
   /// <param name="pQuad">int - sector number (45,90,135,...)</param>
   /// <returns>List LabelPlacement sector asked for</returns>
   public List<LabelPlacement> GetSector(int pQuad)
   {
      // This empty list is always replaced by the switch; the return value is the stored sector,
      // so changes to it change the sector.
      List<LabelPlacement> retZone = new List<LabelPlacement>();

      switch (pQuad)
      {
         case 45:
            retZone = sector45;
            break;
         case 90:
            retZone = sector90;
            break;
         case 135:
            retZone = sector135;
            break;
         case 180:
            retZone = sector180;
            break;
         case 225:
            retZone = sector225;
            break;
         case 270:
            retZone = sector270;
            break;
         case 315:
            retZone = sector315;
            break;
         default:
            retZone = dispersionZone;
            break;
      }

      return retZone;
   }
   /// <summary>
   /// Finds a label's bucket again from its current angle; if Link or rotation changed since
   /// distribution, this can name a list that does not hold the label.
   /// </summary>
   public List<LabelPlacement> GetSectorOf(LabelPlacement cl)
   {

      double angle = GeometryHelper.NormalizedAngleSum(cl.Link.angle, cl.eInfo.Rotation);
      int pQuad = IdentifyZone(angle);

      List<LabelPlacement> retZone = new List<LabelPlacement>();

      switch (pQuad)
      {
         case 45:
            retZone = sector45;
            break;
         case 90:
            retZone = sector90;
            break;
         case 135:
            retZone = sector135;
            break;
         case 180:
            retZone = sector180;
            break;
         case 225:
            retZone = sector225;
            break;
         case 270:
            retZone = sector270;
            break;
         case 315:
            retZone = sector315;
            break;
         default:
            retZone = dispersionZone;
            break;
      }

      return retZone;
   }
}
#endregion 
