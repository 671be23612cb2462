using System;
using System.Drawing;
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif
#if MAUI
using Orientation = IxvoTran.Diagramming.Orientation;
#endif
#if MAUI
using Geometry2DConvert = GdiGeometry2D;
#else
using Geometry2DConvert = IxvoTran.Geometry.Geometry2D.Convert;
#endif

/// <summary>
/// Base behavior for drawing and editing a link as a polyline through its points; subclasses
/// override the parts that differ for other link styles.
/// </summary>
internal class LinkBehavior
{
    /// <summary>
    /// Bounds cover every point of the link, and when withPen is set they grow by the full pen
    /// width on each side, which is more than half the stroke needs.
    /// </summary>
    public virtual RectangleF GetBounds(DiagramLink link, bool withPen)
    {
        PointCollection p = link.Points;

        // Assumes at least one point; with a single point the loop below does not run and the
        // result is an empty rectangle at that point.
        PointF p1 = p[0];
        PointF p2 = p[p.Count - 1];

        float minx, miny, maxx, maxy;

        minx = Math.Min(p1.X, p2.X);
        maxx = Math.Max(p1.X, p2.X);
        miny = Math.Min(p1.Y, p2.Y);
        maxy = Math.Max(p1.Y, p2.Y);

        for (int i = 1; i < p.Count - 1; i++)
        {
            minx = Math.Min(minx, p[i].X);
            miny = Math.Min(miny, p[i].Y);
            maxx = Math.Max(maxx, p[i].X);
            maxy = Math.Max(maxy, p[i].Y);
        }

        if (withPen)
        {
            float penWidth = link.EffectivePenWidth;
            if (penWidth > 0)
            {
                minx -= penWidth;
                miny -= penWidth;
                maxx += penWidth;
                maxy += penWidth;
            }
        }
        return new RectangleF(minx, miny, maxx - minx, maxy - miny);
    }

    public virtual bool IsAnchorVisible(DiagramLink link, int anchor)
    {
        return true;
    }

    public virtual void OnPointDragged(DiagramLink link, int index, PointF pt, InteractionState state) { }

    /// <summary>
    /// Tells whether a control point of the link may be dragged to where the interaction put it;
    /// any point may by default. Written from its override in CascadeLinkRouter and its caller
    /// InteractionState, which asks before moving the point.
    /// </summary>
    public virtual bool ShouldApplyAdjustment(DiagramLink link, int segment)
    {
        return true;
    }

    public virtual void OnAdjusted(DiagramLink link)
    {
    }

    public virtual bool TryRemovePoint(DiagramLink link, int anchor)
    {
        return false;
    }

    public virtual int InsertPoint(DiagramLink link, int segment, PointF pt)
    {
        return 0;
    }

    public virtual bool ShouldResetForSelfLoop(DiagramLink link)
    {
        return false;
    }

    public virtual void DrawLink(DiagramLink link, PointCollection points, IGraphics g, Pen pen)
    {
        // A third of a millimeter in the link's unit; pens wider than this are drawn through a
        // combined path so joins between pieces are stroked together.
        float millimeter = Constants.GetMillimeter(link.MeasureUnit) / 3;
        // A link with no parent diagram never draws crossings.
        // LinkCrossings.Straight (the default) is the style without crossing decorations.
        var crosses = link.Parent != null ? link.Parent.LinkCrossings : LinkCrossings.Straight;
        if (link.DrawCrossings == false || crosses == LinkCrossings.Straight)
        {
            // draw whole link as single polyline
            if (link.Parent != null && link.Parent.RoundedLinks)
            {
                // Passing null as the path lets DrawRoundedBends build and stroke its own outline
                // when the pen is wide enough.
                DrawRoundedBends(g, pen, points.GetArray(), link.Parent.RoundedLinksRadius, true, millimeter, null);
            }
            else
            {
                g.DrawLines(pen, points.GetArray());
            }
        }
        else
        {
            // draw various link segments
            DrawCrossingLink(link, g, points, pen, millimeter);
        }
    }

    public virtual void DrawSegmentArrow(IGraphics g, Shape controller, float labelOffset,
        DiagramLink link, PointCollection linkDst, 
        int segment, Pen pen, IxvoTran.Drawing.Brush brush, Brush textBrush, bool rightTextAlign)
    {
        // The label is anchored at the midpoint of the segment, and the segment start gives its
        // direction.
        PointF start = linkDst[segment];
        PointF middle = InternalUtils.MidPoint(start, linkDst[segment + 1]);
        DiagramLink.DrawString(g, pen, brush, textBrush, controller, middle, start, labelOffset, rightTextAlign);
    }

    public virtual void DrawBox(IGraphics g, Brush brush, Pen pen, RectangleF rect, int which)
    {
        g.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public virtual float GetDistanceToLink(DiagramLink link, PointF point)
    {
        // Distance is measured against the control points, which for this behavior form the drawn
        // polyline.
        PointCollection path = link.ControlPoints;
        return InternalUtils.DistToPolyline(point, path, path.Count);
    }

    public virtual float GetDistanceToLink(DiagramLink link, PointF point, ref int which)
    {
        PointCollection path = link.ControlPoints;

        return InternalUtils.DistToPolyline(point, path, path.Count, ref which);
    }

    public virtual PointF[] GetPoints(DiagramLink link)
    {
        return link.Points.GetArray();
    }

    public virtual PointCollection GetSegment(DiagramLink link, int i)
    {
        // The capacity argument is zero because the two points are added by the initializer.
        return new PointCollection(0) { link.Points[i], link.Points[i + 1] };
    }

    public virtual float GetSegmentLength(DiagramLink link, int i)
    {
        return Utilities.Distance(link.Points[i], link.Points[i + 1]);
    }

    public virtual PointF GetSegmentMidpoint(DiagramLink link, int i)
    {
        PointCollection p = link.Points;
        PointF p1 = p[i];
        PointF p2 = p[i + 1];

        return new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
    }

    /// <summary>
    /// Moves both end points onto the origin node's center and spreads the inner points to form a
    /// loop above it.
    /// </summary>
    public virtual void ResetSelfLoopPoints(DiagramLink link, bool more)
    {
        PointCollection p = link.Points;
        PointF p0 = link.OriginConnection.Node.GetCenter();
        p[0] = p[p.Count - 1] = p0;

        MeasureUnit unit = link.MeasureUnit;

        // draw a oval-shaped loop
        for (int i = 0; i < p.Count / 2 - 1; i++)
        {
            // Points are filled from both ends toward the middle: left-side points sit at x minus
            // GetReflWth2 and right-side points at x plus it, both lifted by GetReflHth.
            p[1 + i] =
                new PointF(p0.X - Constants.GetReflWth2(unit), p0.Y - Constants.GetReflHth(unit));
            p[p.Count - 2 - i] =
                new PointF(p0.X + Constants.GetReflWth2(unit), p0.Y - Constants.GetReflHth(unit));
        }

        // With an odd count the middle point is the top of the loop, raised 1.5 times higher than
        // the side points.
        if (p.Count % 2 == 1)
            p[p.Count / 2] =
                new PointF(p0.X, p0.Y - Constants.GetReflHth(unit) * 1.5f);
    }

    /// <summary>
    /// The anchoring argument is ignored here; the inner points are spaced evenly on the straight
    /// line between the end points. For example, 5 points from (0,0) to (8,0) give x = 2, 4, 6.
    /// </summary>
    public virtual void DistributePoints(DiagramLink link, Anchoring anchoring)
    {
        PointCollection points = link.Points;

        int last = points.Count - 1;
        for (int i = 1; i < points.Count - 1; i++)
        {
            points[i] = new PointF(
                points[0].X + (points[points.Count - 1].X - points[0].X) * i / last,
                points[0].Y + (points[points.Count - 1].Y - points[0].Y) * i / last);
        }
    }

    /// <summary>
    /// Moves the last point to the given point, then spaces the inner points evenly between the
    /// first point and it; orientation is ignored.
    /// </summary>
    public virtual void DistributePoints(DiagramLink link, PointF point, Orientation orientation)
    {
        PointCollection points = link.Points;
        int last = points.Count - 1;
        points[points.Count - 1] = point;
        for (int i = 1; i < points.Count - 1; i++)
            points.SetAt(i, new PointF(
                points[0].X + (i * (point.X - points[0].X) / last),
                points[0].Y + (i * (point.Y - points[0].Y) / last)
            )
            );
    }

    /// <summary>
    /// Draws the polyline through corners with each inner corner replaced by an arc of radius r,
    /// limited so short sides still fit. The returned point is where drawing stopped, so a caller
    /// passing regular = false can continue from there. If path is given, the pieces are added to
    /// it and the caller strokes it.
    /// </summary>
    PointF DrawRoundedBends(
        IGraphics g, Pen pen, PointF[] corners, float r, bool regular, float millimeter,
        GraphicsPath path)
    {
        // A radius this close to zero, or a polyline with no inner corner, is drawn as plain
        // straight lines.
        if (r < 0.00001f)
        {
            g.DrawLines(pen, corners);
            return corners[corners.Length - 1];
        }
        if (corners.Length <= 2)
        {
            g.DrawLines(pen, corners);
            return corners[corners.Length - 1];
        }

        // A caller's path is always used; otherwise a local path is made only for pens wider than
        // millimeter, so wide strokes join without overlapping caps.
        GraphicsPath outline = path != null ? path :
            pen.Width > millimeter ? new GraphicsPath() : null;

        PointF current, a, b, c;
        PointF loc = corners[0];
        for (int i = 0; i < corners.Length - 2; i++)
        {
            current = corners[i + 1];
            a = corners[i];
            b = corners[i + 1];
            c = corners[i + 2];

            // if b == c then side from b to c is ignored
            bool shouldBreak = false;
            // Repeated points would give an undefined direction, so c moves forward to the next
            // distinct point; if none remains, rounding stops and only the tail line is drawn.
            while (Math.Abs(b.X - c.X) + Math.Abs(b.Y - c.Y) < 0.00001)
            {
                ++i;
                if (i >= corners.Length - 2)
                {
                    shouldBreak = true;
                    break;
                }
                c = corners[i + 2];
            }
            if (shouldBreak)
                break;

            float xba = 0;
            float xaa = 0;
            float xbc = 0;
            float xac = 0;

            // Polar angles of the two neighbours as seen from the corner; the xaa and xac
            // distances are the lengths of the two sides.
            Geometry2DConvert.CartesianToPolar(current, a, ref xba, ref xaa);
            Geometry2DConvert.CartesianToPolar(current, c, ref xbc, ref xac);

            while (xba < 0) xba += 360;
            while (xbc < 0) xbc += 360;

            // After this step xbc is at least xba, so xas is the turning angle measured one way,
            // from 0 up to below 360.
            if (xbc < xba) xbc += 360;

            float xas = xbc - xba;

            // Collinear or fully folded-back sides have no corner to round, so the previous line
            // simply continues.
            if (xas == 0 || xas == 180)
                continue;

            bool reversed = false;
            // The angle is measured the other way round so that it stays under 180; reversed
            // records the swap so the end points can be put back in drawing order.
            if (xas > 180)
            {
                float t = xba;
                xba = xbc;
                xbc = t;

                float tt = xaa;
                xaa = xac;
                xac = tt;

                xas = xbc - xba;

                while (xas < 0) xas += 360;

                reversed = true;
            }

            // d is how far from the corner the arc touches each side, r / tan(half angle). For a
            // right angle and r = 5, d = 5.
            float dx = r;
            float dy = (float)Math.Sin(Convert180(xas / 2));
            float t1 = (float)Math.Sin(Convert180(90f - xas / 2f));
            float d = t1 * dx / dy;

            var length = Math.Min(xaa, xac);
            // The tangent distance is capped at a third of the shorter side and at 10 units, and
            // the radius dx shrinks with it so the arc still touches both sides.
            if (d > Math.Min(length / 3, 10))
            {
                d = Math.Min(length / 3, 10);
                dx = dy * d / t1;
            }

            PointF even = new PointF();
            PointF xd = new PointF();
            Geometry2DConvert.PolarToCartesian(current, xba, d, ref even);
            Geometry2DConvert.PolarToCartesian(current, xbc, d, ref xd);

            // The arc center lies on the angle bisector at distance sqrt(d² + r²) from the corner.
            double xaCalc = Math.Pow(d, 2) + Math.Pow(dx, 2);

            float xh = (float)Math.Sqrt(xaCalc);
            PointF c1 = new PointF();
            Geometry2DConvert.PolarToCartesian(current, xba + xas / 2f, xh, ref c1);

            // calc arc from C1 to even, C1 to xd
            float ang1 = 0;
            float dist1 = 0;
            float ang2 = 0;
            float dist2 = 0;
            Geometry2DConvert.CartesianToPolar(c1, even, ref ang1, ref dist1);
            Geometry2DConvert.CartesianToPolar(c1, xd, ref ang2, ref dist2);
            // Brings the two angles within 180 degrees of each other so the sweep is the short arc
            // between the tangent points.
            while (Math.Abs(ang2 - ang1) > 180)
            {
                if (ang2 < ang1)
                    ang2 += 360;
                else
                    ang1 += 360;
            }

            if (ang2 < ang1)
            {
                float te = ang2;
                ang2 = ang1;
                ang1 = te;
            }

            if (reversed)
            {
                PointF te = even;
                even = xd;
                xd = te;
            }

            // Draw
            if (outline != null)
            {
                // Tiny lines are not added to the path, so near-duplicate points do not add stray
                // joins.
                if (Math.Abs(loc.X - even.X) + Math.Abs(loc.Y - even.Y) > 0.1f)
                {
                    outline.AddLine(loc, even);
                }
            }
            else
            {
                g.DrawLine(pen, loc, even);
            }

            if (dx > 0)
            {
                // Start angle and sweep for the arc call; the sweep direction is flipped when not
                // reversed so the arc runs from even to xd.
                float ss = 360 - ang1;
                float sp = -(ang2 - ang1);
                if (!reversed)
                {
                    ss = ss + sp;
                    sp = -sp;
                }

                if (outline != null)
                {
                    if (Math.Abs(dx * 2) > 0.001 && sp != 0)
                        outline.AddArc(new RectangleF(c1.X - dx,
                        c1.Y - dx, dx * 2, dx * 2), ss, sp);
                }
                else
                {
                    if (Math.Abs(dx * 2) > 0.001 && sp != 0)
                        g.DrawArc(pen, new RectangleF(c1.X - dx,
                            c1.Y - dx, dx * 2, dx * 2), ss, sp);
                }
            }

            // The next straight piece starts where this arc ended.
            loc = xd;
        }

        // When regular is false the caller draws the final piece itself, starting from the
        // returned point.
        if (regular)
        {
            if (outline != null)
            {
                if (Math.Abs(loc.X - corners[corners.Length - 1].X) +
                    Math.Abs(loc.Y - corners[corners.Length - 1].Y) > 0.1f)
                {
                    outline.AddLine(loc, corners[corners.Length - 1]);
                }
            }
            else
            {
                g.DrawLine(pen, loc, corners[corners.Length - 1]);
            }
        }

        if (outline != null && path == null)
        {
            // The path is flattened before stroking, so arcs and lines are drawn as one figure of
            // straight pieces.
            outline.Flatten(Constants.IdentityMatrix, 0.05f);

            g.DrawPath(pen, outline);
            outline.Dispose();
        }

        return loc;
    }

    static float Convert180(float a)
    {
        return (float)(a * Math.PI / 180);
    }

    /// <summary>
    /// Draws each segment, splitting it where other links cross it. Crossing items come in pairs:
    /// even gaps are drawn as lines and odd gaps are the crossing, drawn as a bridge of arcs or
    /// left open.
    /// </summary>
    internal void DrawCrossingLink(DiagramLink link,
        IGraphics g, PointCollection points, Pen pen, float millimeter)
    {
        DiagramLink.SegmentList segmentList = link.CreateSegmentList();
        // Holds the end of a rounded corner drawn at the end of the previous segment, so the next
        // segment starts from there instead of from its own first item.
        object last = null;

        GraphicsPath outline = link.EffectivePen.Width > millimeter ?
            new GraphicsPath() : null;

        int count = link.SegmentCount;
        for (int i = 0; i < count; i++)
        {
            System.Collections.Generic.List<DiagramLink.SegmentItem> segItems = segmentList.Items[i];

            if (segItems.Count > 0)
            {
                // Draw crossed segment
                for (int j = 0; j < segItems.Count - 1; j++)
                {
                    float distCross = segItems[j].Distance;
                    PointF loc = segItems[j].Location;
                    PointF end = segItems[j + 1].Location;

                    if (last != null)
                        loc = (PointF)last;

                    last = null;

                    if (j % 2 == 0)
                    {
                        if (link.Parent.RoundedLinks)
                        {
                            if (j == segItems.Count - 2 && i != count - 1)
                            {
                                // The point after the corner is found by skipping points equal to
                                // this segment's end, since a zero-length side cannot be rounded.
                                int nextPoint = i + 2;

                                PointF ppp = points[nextPoint];
                                while (Math.Abs(ppp.X - end.X) + Math.Abs(ppp.Y - end.Y) < 0.00001)
                                {
                                    nextPoint++;
                                    if (nextPoint == points.Count)
                                        break;
                                    ppp = points[nextPoint];
                                }

                                // No distinct later point exists, so the piece ends with a
                                // straight line and no rounded corner.
                                if (nextPoint == points.Count)
                                {
                                    if (outline != null)
                                    {
                                        if (Math.Abs(loc.X - end.X) +
                                            Math.Abs(loc.Y - end.Y) > 0.1f)
                                        {
                                            outline.AddLine(loc, end);
                                        }
                                    }
                                    else
                                    {
                                        g.DrawLine(pen, loc, end);
                                    }
                                    continue;
                                }

                                var otherLine = segmentList.Items[nextPoint - 1];
                                // If the next segment has crossings, the corner is rounded toward
                                // its first crossing item rather than toward its far end.
                                if (otherLine.Count > 2)
                                    ppp = otherLine[1].Location;


                                PointF[] list = new PointF[3];
                                list[0] = loc;
                                list[1] = end;
                                list[2] = ppp;

                                // Only this one corner is rounded, with regular = false so the
                                // line after it is left for the next segment.
                                last = DrawRoundedBends(g, pen, list,
                                    link.Parent.RoundedLinksRadius, false, millimeter, outline);

                                continue;
                            }
                        }

                        if (outline != null)
                        {
                            if (Math.Abs(loc.X - end.X) +
                                                Math.Abs(loc.Y - end.Y) > 0.1f)
                            {
                                outline.AddLine(loc, end);
                            }
                        }
                        else
                        {
                            g.DrawLine(pen, loc, end);
                        }
                    }
                    else
                    {
                        if (link.Parent.LinkCrossings == LinkCrossings.Arcs)
                        {
                            // Half of the gap length; the two arcs of the bridge are each
                            // distCross from one end of the gap.
                            float linkDist = Utilities.Distance(loc, end) / 2;

                            float ang = 0;
                            float dist = 0;
                            Geometry2DConvert.CartesianToPolar(loc, end, ref ang, ref dist);

                            PointF[] p = new PointF[2];
                            p[0] = PointF.Empty;
                            p[1] = PointF.Empty;
                            Geometry2DConvert.PolarToCartesian(loc, ang, distCross, ref p[0]);
                            Geometry2DConvert.PolarToCartesian(loc, ang, 2 * linkDist - distCross, ref p[1]);

                            PointF[,] ii = new PointF[2, 2];
                            ii[0, 0] = loc;
                            ii[0, 1] = PointF.Empty;
                            ii[1, 0] = PointF.Empty;
                            ii[1, 1] = end;
                            Geometry2DConvert.PolarToCartesian(loc, ang, 2 * distCross, ref ii[1, 0]);
                            Geometry2DConvert.PolarToCartesian(loc, ang, 2 * linkDist - 2 * distCross, ref ii[0, 1]);

                            // draw arcs
                            float dst = ang;
                            // Angles under 90 are turned by 180 so both arcs bulge to the same
                            // side of the line.
                            if (dst < 90)
                                dst += 180;

                            RectangleF rect = RectangleF.FromLTRB(
                                p[0].X - distCross, p[0].Y - distCross,
                                p[0].X + distCross, p[0].Y + distCross);

                            float a = 0;
                            if (ang < 90)
                                a = 90 - a;

                            float s1 = 180 - dst - a;
                            float sws = -90;

                            if (ang < 90)
                            {
                                s1 = s1 + sws;
                                sws = -sws;
                            }

                            if (outline != null)
                            {
                                if (Math.Abs(rect.Width) > 0.001 &&
                                    Math.Abs(rect.Height) > 0.001)
                                {
                                    outline.AddArc(rect, s1, sws);
                                }
                            }
                            else
                            {
                                g.DrawArc(pen, rect, s1, sws);
                            }

                            PointF rr1 = PointF.Empty;
                            PointF rr2 = PointF.Empty;
                            Geometry2DConvert.PolarToCartesian(p[0], dst - 90,
                                distCross, ref rr1);
                            Geometry2DConvert.PolarToCartesian(p[1], dst - 90,
                                distCross, ref rr2);

                            if (outline != null)
                            {
                                if (Math.Abs(rr1.X - rr2.X) + Math.Abs(rr1.Y - rr2.Y) > 0.1f)
                                {
                                    outline.AddLine(rr1, rr2);
                                }
                            }
                            else
                            {
                                g.DrawLine(pen, rr1, rr2);
                            }

                            rect = RectangleF.FromLTRB(p[1].X - distCross, p[1].Y - distCross,
                                p[1].X + distCross, p[1].Y + distCross);

                            a = 90;
                            if (ang < 90)
                                a = 90 - a;
                            s1 = 180 - dst - a;
                            sws = -90;
                            if (ang < 90)
                            {
                                s1 = s1 + sws;
                                sws = -sws;
                            }

                            if (outline != null)
                            {
                                if (Math.Abs(rect.Width) > 0.001 &&
                                    Math.Abs(rect.Height) > 0.001)
                                {
                                    outline.AddArc(rect, s1, sws);
                                }
                            }
                            else
                            {
                                g.DrawArc(pen, rect, s1, sws);
                            }
                        }
                        else
                        {
                            // In the None or break style the gap is left open; a new figure keeps
                            // the path from joining across it.
                            if (outline != null)
                                outline.StartFigure();
                        }
                        continue;
                    }
                }

                continue;
            }


            // Segments with no crossing items are drawn straight between their two points.
            if (outline != null)
            {
                if (Math.Abs(points[i].X - points[i + 1].X) +
                    Math.Abs(points[i].Y - points[i + 1].Y) > 0.1f)
                {
                    outline.AddLine(points[i], points[i + 1]);
                }
            }
            else
            {
                g.DrawLine(pen, points[i], points[i + 1]);
            }
        }

        if (outline != null)
        {
            outline.Flatten(Constants.IdentityMatrix, 0.05f);

            g.DrawPath(pen, outline);
            outline.Dispose();
        }
    }

    /// <summary>
    /// Replaces the link's points unchanged; the distance argument is used only by behaviors that
    /// offset the points.
    /// </summary>
    internal virtual void ApplyPoints(DiagramLink link, PointCollection points, float distance)
    {
        link.Points = points;
        link.UpdateFromPoints(false);
    }
}
