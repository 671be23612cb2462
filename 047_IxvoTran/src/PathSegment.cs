/*
 * Represents one end of a segment in a link's route: PointIndex picks a point in Link.Points and
 * Partner is the other end. CompareTo sorts by Level, non-fixed before fixed; CompareByBends sorts
 * by a signed bend score, then length; OverlapsWith tests whether two segments' Level ranges meet.
 */
using IxvoTran;
using Point = Microsoft.Maui.Graphics.Point;

internal class PathSegment : System.IComparable<PathSegment>
{
  public int CompareTo(PathSegment other)
  {
    if (Level != other.Level)
      return Level.CompareTo(other.Level);

    if (!IsFixed && other.IsFixed)
      return -1;
    else if (IsFixed && !other.IsFixed)
      return 1;

    return 0;
  }

  /// <summary>
  /// Lower score first; on a tie, shorter first for negative scores, longer first for positive,
  /// equal at zero, so two scores of 2 with lengths 3 and 7 put the 7 first.
  /// </summary>
  internal static int CompareByBends(PathSegment first, PathSegment second)
  {
    int firstBends = first.CountBends();
    int secondBends = second.CountBends();

    if (firstBends != secondBends)
      return firstBends.CompareTo(secondBends);

    double firstLength = first.Length();
    double secondLength = second.Length();

    if (firstBends < 0)
      return firstLength.CompareTo(secondLength);
    else if (firstBends > 0)
      return secondLength.CompareTo(firstLength);
    else
      return 0;
  }

  /// <summary>
  /// For a vertical segment, each point just beyond its ends adds 1 if its X is larger and
  /// subtracts 1 if smaller; horizontal ones use Y. Example: (0,0),(5,0),(5,10),(9,10) scores 0 for
  /// the middle segment, -2 if the last point is (1,10).
  /// </summary>
  public int CountBends()
  {
    int lastIndex = Link.Points.Count - 1;
    int low = System.Math.Min(PointIndex, Partner.PointIndex);
    int high = System.Math.Max(PointIndex, Partner.PointIndex);
    Point lowPoint = Link.Points[low];
    Point highPoint = Link.Points[high];

    int bends = 0;
    if (lowPoint.X == highPoint.X)
    {
      // Check the points before and after the segment
      if (low > 0)
      {
        Point before = Link.Points[low - 1];

        if (before.X < lowPoint.X)
          bends--;
        if (before.X > lowPoint.X)
          bends++;
      }

      if (high + 1 <= lastIndex)
      {
        Point after = Link.Points[high + 1];

        if (after.X < lowPoint.X)
          bends--;
        if (after.X > lowPoint.X)
          bends++;
      }
    }

    if (lowPoint.Y == highPoint.Y)
    {
      // Check the points before and after the segment
      if (low > 0)
      {
        Point before = Link.Points[low - 1];

        if (before.Y < lowPoint.Y)
          bends--;
        if (before.Y > lowPoint.Y)
          bends++;
      }

      if (high + 1 <= lastIndex)
      {
        Point after = Link.Points[high + 1];

        if (after.Y < lowPoint.Y)
          bends--;
        if (after.Y > lowPoint.Y)
          bends++;
      }
    }
    return bends;
  }

  private double Length()
  {
    Point start = Link.Points[PointIndex];
    Point end = Link.Points[Partner.PointIndex];

    return Utilities.Distance(start, end);
  }

  /// <summary>
  /// False only when both ends of other lie strictly below, or both strictly above, this segment's
  /// Level range; touching counts, so 2..5 and 5..8 overlap.
  /// </summary>
  internal bool OverlapsWith(PathSegment other)
  {
    int level = Level;
    int partnerLevel = Partner.Level;
    int otherLevel = other.Level;
    int otherPartnerLevel = other.Partner.Level;

    int minLevel = System.Math.Min(level, partnerLevel);
    int maxLevel = System.Math.Max(level, partnerLevel);

    if (otherLevel < minLevel && otherPartnerLevel < minLevel)
      return false;

    if (otherLevel > maxLevel && otherPartnerLevel > maxLevel)
      return false;

    return true;
  }

  public IConnectorLink Link { get; set; }
  public int Level { get; set; }
  public bool IsFixed { get; set; }
  public int PointIndex { get; set; }
  public PathSegment Partner { get; set; }
  public int Order { get; set; }
}
