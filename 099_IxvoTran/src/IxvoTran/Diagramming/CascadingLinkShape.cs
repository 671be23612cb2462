using System;
using System.Linq;
#if WINFORMS
using System.Drawing;
using System.Drawing.Drawing2D;
#elif WPF
using System.Windows;
#elif UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
#endif

namespace IxvoTran.Diagramming
{
    internal class CascadingLinkShape : LinkShapeBase
    {
        /// <summary>
        /// Modifies the link points according to mouse movement.
        /// </summary>
        /// <param name="l">The Link to modify.</param>
        /// <param name="mouse">The mouse movement.</param>
        /// <param name="state">The interaction that triggered the movement.</param>
        public override void InteractivelyModify(DiagramLink l, Point mouse, InteractionState state)
        {
            var pts = l.ControlPoints;
            int pointIndex = state.AdjustmentHandle.Index;

            Point endPoint = pts[pts.Count - 1];

            double dX = endPoint.X - pts[0].X;
            double dY = endPoint.Y - pts[0].Y;

            if (l.CascadeOrientation == Orientation.Default)
            {
                // if an end point is dragged
                if (pointIndex == 0 || pointIndex == pts.Count - 1)
                {
                    if ((l.IsCascadingHorizontaly && Math.Abs(dX) < Math.Abs(dY)) ||
                        (!l.IsCascadingHorizontaly && Math.Abs(dX) > Math.Abs(dY)))
                    {
                        l.IsCascadingHorizontaly = Math.Abs(dX) > Math.Abs(dY);
                        Reorientate(l, dX, dY);
                        return;
                    }
                }
            }

            double diffX = mouse.X - state.StartPoint.X;
            double diffY = mouse.Y - state.StartPoint.Y;

            // check if we should change the orientation of the cascadng link
            if (l.CascadeOrientation == Orientation.Default)
            {
                bool change = false;

                double endChangedPartX;
                double endChangedPartY;
                double x2;
                double y2;
                double prevChangedPartX;
                double prevChangedPartY;
                double x1;
                double y1;

                if (pointIndex == 1)
                {

                    x2 = pts[2].X;
                    x1 = pts[1].X;
                    endChangedPartX = x2 - x1;
                    y2 = pts[2].Y;
                    y1 = pts[1].Y;
                    endChangedPartY = y2 - y1;

                    prevChangedPartX = mouse.X - pts[0].X;
                    prevChangedPartY = mouse.Y - pts[0].Y;
                    change = l.IsCascadingHorizontaly ?
                        Math.Abs(prevChangedPartY) > Math.Abs(prevChangedPartX) && diffY * endChangedPartY > 0 :
                        Math.Abs(prevChangedPartX) > Math.Abs(prevChangedPartY) && diffX * endChangedPartX > 0;
                }
                else if (pointIndex == pts.Count - 2)
                {
                    double x3 = pts[pts.Count - 2].X;
                    double x4 = pts[pts.Count - 1].X;
                    endChangedPartX = x3 - x4;

                    double y3 = pts[pts.Count - 2].Y;
                    double y4 = pts[pts.Count - 1].Y;
                    endChangedPartY = y3 - y4;

                    double prevChangedPartX2 = mouse.X - pts[pts.Count - 1].X;
                    double prevChangedPartY2 = mouse.Y - pts[pts.Count - 1].Y;
                    change = l.IsCascadingInversed ?
                        Math.Abs(prevChangedPartY2) > Math.Abs(prevChangedPartX2) && diffY * endChangedPartY > 0 :
                        Math.Abs(prevChangedPartX2) > Math.Abs(prevChangedPartY2) && diffX * endChangedPartX > 0;
                }

                if (dX != 0 && dY != 0 && change)
                {
                    l.IsCascadingHorizontaly = !l.IsCascadingHorizontaly;
                    var anchor = pts[0];
                    // swap the relative coordinates of the inner points
                    int i = 1;
                    while (i < pts.Count - 1)
                    {
                        Point pt = pts[i];
                        pt.X = (pt.X - anchor.X) / dX * 100;
                        pt.Y = (pt.Y - anchor.Y) / dY * 100;

                        pts[i] = new Point(anchor.X + pt.Y * dX / 100, anchor.Y + pt.X * dY / 100);
                        i++;
                    }

                    pts[pointIndex] = mouse;
                }
            }

            AdjustNeighbor(l, pointIndex);
        }

        /// <summary>
        /// Updates a link after a node it is attached to has been resized.
        /// </summary>
        public override void UpdateRoutePoints(DiagramLink l)
        {
            SegmentMigration(l, l.IsCascadingHorizontaly);
        }

        internal static void SegmentMigration(DiagramLink l, bool isHorizontal1)
        {
            var ctrlPts = l.ControlPoints;
            int count = ctrlPts.Count;

            // second point
            Point b1 = ctrlPts[1];
            double x1 = b1.X;
            double y1 = b1.Y;

            // last but one point
            var lastButOnePoint = ctrlPts[count - 2];
            double lbX = lastButOnePoint.X;
            double lbY = lastButOnePoint.Y;

            var firstPoint = ctrlPts[0];
            if (isHorizontal1)
            {
                y1 = firstPoint.Y;
            }
            else
            {
                x1 = firstPoint.X;
            }

            var lastPoint = ctrlPts[count - 1];
            if (count % 2 != 0)
            {
                if (isHorizontal1)
                {
                    lbX = lastPoint.X;
                }
                else
                {
                    lbY = lastPoint.Y;
                }
            }
            else if (isHorizontal1)
            {
                lbY = lastPoint.Y;
            }
            else
            {
                lbX = lastPoint.X;
            }

            if (l.SegmentCount == 2)
            {
                var p = isHorizontal1 ? lbX : x1;
                var r = isHorizontal1 ? y1 : lbY;
                ctrlPts[1] = new Point(p, r);
            }
            else if (l.SegmentCount == 3)
            {
                ctrlPts[1] = new Point(x1, y1);
                if (isHorizontal1)
                {
                    ctrlPts[count - 2] = new Point(x1, lbY);
                }
                else
                {
                    ctrlPts[count - 2] = new Point(lbX, y1);
                }
            }
            else
            {
                ctrlPts[1] = new Point(x1, y1);
                ctrlPts[count - 2] = new Point(lbX, lbY);
            }
        }
        internal static CascadingLinkShape instance = new CascadingLinkShape();

		/// <summary>
		/// Checks if this instance is adjustable.
		/// </summary>
		/// <returns></returns>
		public override bool CanModifyLink(DiagramLink l)
        {
            return l.SegmentCount < 3;
        }

        /// <summary>
        /// Called when a the link's position on it's origin or destination node changes.
        /// Updates the link's control points.
        /// </summary>
        /// <param name="l">The DiagramLink to update.</param>
        public override void AdjustForAnchorMove(DiagramLink l)
        {
            var pts = l.ControlPoints;

            if (pts.Count % 2 == 0)
            {
                l.SetSegmentCount(3);
            }

            Rect nodeBounds = l.OriginConnection.Node.Bounds;
            double boxWidth = (double)nodeBounds.Width;

            pts[0] = l.OriginConnection.Node.GetTopEdgePoint(0.3333333333333333);
            pts[pts.Count - 1] = l.OriginConnection.Node.GetTopEdgePoint(0.6666666666666666);

            for (int j = 0; j < pts.Count / 2 - 1; j++)
            {
                pts[1 + j] = new Point(pts[0].X, pts[0].Y - boxWidth / 3);
                pts[pts.Count - 2 - j] = new Point(pts[pts.Count - 1].X, pts[0].Y - boxWidth / 3);
            }

            // if odd number of points, place the middle point above the node
            if (1 == pts.Count % 2)
            {
                pts[pts.Count / 2] = new Point(pts[pts.Count - 1].X, pts[0].Y - boxWidth / 3);
            }
            l.IsCascadingHorizontaly = false;
        }

        /// <summary>
        /// Called when a the link's position on it's origin or destination node changes.
        /// Updates the link's control points.
        /// </summary>
        /// <param name="l">The DiagramLink to update.</param>
        public override void AdjustForAnchorMove(DiagramLink l, Anchoring oldAnchor, bool moveEnds)
        {
            var pts = l.ControlPoints;
            double dX;
            double dY;

            bool moveOrigin = oldAnchor == Anchoring.Ignore || l.OriginAnchor == -1;
            bool moveDestination = oldAnchor == Anchoring.Ignore || l.DestinationAnchor == -1;

            if (moveEnds)
            {
                if (moveOrigin)
                {
                    pts[0] = l.OriginConnection.GetInitialPoint();
                }
                if (moveDestination)
                {
                    pts[pts.Count - 1] = l.DestinationConnection.GetInitialPoint();
                }
            }

            if (l.CascadeOrientation == Orientation.Default)
            {
                l.IsCascadingHorizontaly =
                    Math.Abs(pts[0].X - pts[pts.Count - 1].X) > Math.Abs(pts[0].Y - pts[pts.Count - 1].Y);
            }
            else if (l.CascadeOrientation == Orientation.Horizontal)
            {
                l.IsCascadingHorizontaly = true;
            }
            else
            {
                l.IsCascadingHorizontaly = false;
            }

            if (!l.OriginConnection.NodesIntersect(l.DestinationConnection))
            {
                Rect bounds = l.OriginConnection.Node.Bounds;
                Rect bounds2 = l.DestinationConnection.Node.Bounds;

                double realPadding = bounds.Width + bounds.Height + bounds2.Width + bounds2.Height;
                double fixedPadding = realPadding * 2;

                Point inflatedPointLE = pts[0];
                inflatedPointLE.X -= fixedPadding;
                Point inflatedPointLN = pts[0];
                inflatedPointLN.Y -= fixedPadding;
                Point inflatedPointLS = pts[0];
                inflatedPointLS.X += fixedPadding;
                Point inflatedPointLW = pts[0];
                inflatedPointLW.Y += fixedPadding;
                Point inflatedPointGE = pts[pts.Count - 1];
                inflatedPointGE.X -= fixedPadding;
                Point inflatedPointGN = pts[pts.Count - 1];
                inflatedPointGN.Y -= fixedPadding;
                Point inflatedPointGS = pts[pts.Count - 1];
                inflatedPointGS.X += fixedPadding;
                Point inflatedPointGW = pts[pts.Count - 1];
                inflatedPointGW.Y += fixedPadding;

                var noBoxLink = l.OriginConnection;
                var noBoxGlobal = l.DestinationConnection;
                Point leLink = noBoxLink.GetIntersection(pts[0], inflatedPointLE);
                Point lnLink = noBoxLink.GetIntersection(pts[0], inflatedPointLN);
                Point lsLink = noBoxLink.GetIntersection(pts[0], inflatedPointLS);
                Point lwLink = noBoxLink.GetIntersection(pts[0], inflatedPointLW);
                Point leGlobal = noBoxGlobal.GetIntersection(pts[pts.Count - 1], inflatedPointGE);
                Point lnGlobal = noBoxGlobal.GetIntersection(pts[pts.Count - 1], inflatedPointGN);
                Point lsGlobal = noBoxGlobal.GetIntersection(pts[pts.Count - 1], inflatedPointGS);
                Point lwGlobal = noBoxGlobal.GetIntersection(pts[pts.Count - 1], inflatedPointGW);

                bool isEven = pts.Count % 2 == 1;

                if (moveEnds)
                {
                    // origin end
                    if (moveOrigin)
                    {
                        if (l.IsCascadingHorizontaly && !isEven)
                        {
                            pts[0] = lsLink.X < leGlobal.X ? lsLink : leLink;
                        }
                        else if (l.IsCascadingHorizontaly && isEven)
                        {
                            pts[0] = leLink.X > lsGlobal.X ? leLink : lsLink;
                        }
                        else if (!l.IsCascadingHorizontaly && !isEven)
                        {
                            pts[0] = lwLink.Y < lnGlobal.Y ? lwLink : lnLink;
                        }
                        else
                        {
                            pts[0] = lnLink.Y > lwGlobal.Y ? lnLink : lwLink;
                        }
                    }
                    // destination end
                    if (moveDestination)
                    {
                        if (l.IsCascadingHorizontaly && !isEven)
                        {
                            pts[pts.Count - 1] = lsLink.X < leGlobal.X ? leGlobal : lsGlobal;
                        }
                        else if (l.IsCascadingHorizontaly && isEven)
                        {
                            pts[pts.Count - 1] = leLink.Y < lnGlobal.Y ? lnGlobal : lwGlobal;
                        }
                        else if (!l.IsCascadingHorizontaly && !isEven)
                        {
                            pts[pts.Count - 1] = lwLink.Y < lnGlobal.Y ? lnGlobal : lwGlobal;
                        }
                        else
                        {
                            pts[pts.Count - 1] = lnLink.X < leGlobal.X ? leGlobal : lsGlobal;
                        }
                    }
                }
            }
            dX = pts[pts.Count - 1].X - pts[0].X;
            dY = pts[pts.Count - 1].Y - pts[0].Y;

            Reorientate(l, dX, dY);
        }

        /// <summary>
        /// Called when a link's position on it's origin or destination node changes.
        /// Updates the link's control points.
        /// </summary>
        /// <param name="l">The DiagramLink to update.</param>
        public override void AdjustForAnchorMove(DiagramLink l, Point newEpPos)
        {
            var pts = l.ControlPoints;
            int lastSegAsIndex = pts.Count - 1;
            pts[lastSegAsIndex] = newEpPos;

            Point startPoint = pts[0];
            var offsetX = newEpPos.X - startPoint.X;
            var offsetY = newEpPos.Y - startPoint.Y;
            l.IsCascadingHorizontaly = l.CascadeOrientation == Orientation.Horizontal || l.CascadeOrientation == Orientation.Default && Math.Abs(offsetX) > Math.Abs(offsetY);
            Reorientate(l, offsetX, offsetY);
        }

        private void AdjustNeighbor(DiagramLink l, int index)
        {
            int prev = index - 1;
            int next = index + 1;
            var pts = l.ControlPoints;

            if (l.IsCascadingHorizontaly && index % 2 != 0 || !l.IsCascadingHorizontaly && index % 2 == 0)
            {
                if (prev == 0)
                {
                    pts[index] = new Point(pts[index].X, pts[prev].Y);
                }
                if (next == pts.Count - 1)
                {
                    pts[index] = new Point(pts[next].X, pts[index].Y);
                }
                if (prev >= 0 && prev < pts.Count)
                {
                    pts[prev] = new Point(pts[prev].X, pts[index].Y);
                }
                if (next >= 0 && next < pts.Count)
                {
                    pts[next] = new Point(pts[index].X, pts[next].Y);
                }
            }
            else
            {
                if (prev == 0)
                {
                    pts[index] = new Point(pts[prev].X, pts[index].Y);
                }
                if (next == pts.Count - 1)
                {
                    pts[index] = new Point(pts[index].X, pts[next].Y);
                }
                if (prev >= 0 && prev < pts.Count)
                {
                    pts[prev] = new Point(pts[index].X, pts[prev].Y);
                }
                if (next >= 0 && next < pts.Count)
                {
                    pts[next] = new Point(pts[next].X, pts[index].Y);
                }
            }
        }

        private void Reorientate(DiagramLink l, double dX, double dY)
        {
            var ctrlPts = l.ControlPoints;
            int count = ctrlPts.Count;
            int i;
            for (i = 1; i < count - 1; i++)
            {
                double stepX;
                double stepY;
                if (l.IsCascadingHorizontaly)
                {
                    if (i % 2 != 0)
                    {
                        stepX = dX / (count / 2);
                        stepY = 0;
                    }
                    else
                    {
                        stepX = 0;
                        stepY = dY / ((count - 1) / 2);
                    }
                }
                else
                {
                    if (i % 2 != 0)
                    {
                        stepX = 0;
                        stepY = dY / (count / 2);
                    }
                    else
                    {
                        stepX = dX / ((count - 1) / 2);
                        stepY = 0;
                    }
                }
                ctrlPts[i] = new Point(ctrlPts[i - 1].X + stepX, ctrlPts[i - 1].Y + stepY);
            }

            i--;

            // align the last but one point with the end point
            if (l.IsCascadingHorizontaly && i % 2 != 0 || !l.IsCascadingHorizontaly && i % 2 == 0)
            {
                ctrlPts[count - 2] = new Point(ctrlPts[count - 1].X, ctrlPts[count - 2].Y);
            }
            else
            {
                ctrlPts[count - 2] = new Point(ctrlPts[count - 2].X, ctrlPts[count - 1].Y);
            }
        }
    }
}
