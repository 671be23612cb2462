/*
 * Models a link end pinned to a free point instead of a node. The point lives in ccp, and the
 * anchor, end, initial-point and intersection queries all return it, or their input unchanged.
 * Attach and detach calls do nothing.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

internal class FixedConnectionPoint : ConnectionPoint
{
 /// <summary>
 /// GetNodeRect turns ccp into a 0.001 by 0.001 rectangle with ccp as its top-left corner.
 /// </summary>
 private static readonly Size nodeRectSize = new(0.001,0.001);

 public FixedConnectionPoint(DiagramLink link, bool incoming, Point point)
  : base(null, link, incoming)
 {
  ccp = point;
 }

 public override DiagramNode Node => Link.eit();

 public override bool SameNode(ConnectionPoint other)
 {
  return false;
 }

 public override bool LinkChanges(DiagramItem item, Point point)
 {
  return true;
 }

 public override Point GetIntersection(Point start, Point end)
 {
  return start;
 }

 public override Rect GetNodeRect(bool rotated)
 {
  return new(ccp, nodeRectSize);
 }

 public override void AddLinkToNode()
 {
 }

 public override void RemoveLinkFromNode()
 {
 }

 public override void SaveEndRelative()
 {
  // An incoming end takes the link's last control point, and an outgoing end takes its first.
  if (Incoming)
   ccp = Link.ControlPoints[^1];
  else
   ccp = Link.ControlPoints[0];
 }

 public override Point GetEndPoint()
 {
  return ccp;
 }

 public override Point GetInitialPoint()
 {
  return ccp;
 }

 public override bool CanMoveLink(Point point)
 {
  return true;
 }

 public override bool CalculateIntersections()
 {
  return false;
 }

 internal override Point GetAnchorPoint(LinkSide side, bool flag)
 {
  return ccp;
 }

 internal override Point AdjustPoint(Point point, bool first, bool second)
 {
  return point;
 }

 internal override IEnumerable<Point> EnumerateAnchorPoints()
 {
  yield return ccp;
 }
}
