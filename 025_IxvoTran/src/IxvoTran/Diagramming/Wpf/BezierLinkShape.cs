/*
 * Implements link behaviour for chained cubic Bezier segments: each segment spans four control
 * points and shares its end point with the next, so anchors sit at indices divisible by 3 and the
 * two points between them are tangent handles. Editing methods change the link's point collection
 * in place and keep that 3k+1 layout. Split and merge report the inserted or removed triple to the
 * subordinate group. SplitLinkSegment uses SegmentLength to choose how finely to search the curve.
 * AssignOrthogonalPath turns an orthogonal polyline into rounded Bezier corners and then calls
 * UpdateFromPoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides behavior support for bezier links.
	/// </summary>
	internal class BezierLinkShape : LinkShapeBase
	{
		/// <summary>
		/// The class has no instance fields, so this single shared instance serves every Bezier
		/// link.
		/// </summary>
		public static BezierLinkShape Instance = new BezierLinkShape();
		
		/// <summary>
		/// Sets the points affected by changes in control & anchor points.
		/// </summary>
		public override void UpdateRelatedPoints(
			DiagramLink link, int handleIndex, Point current, InteractionState ist)
		{
			// A handle at index 3k+2 has an anchor after it, so the handle beyond that anchor
			// (index+2) is recomputed from the moved handle and the anchor; the last segment is
			// skipped because no handle follows it.
			PointCollection points = link.ControlPoints;
		
			// set the opposite point of the same segment
			if ((handleIndex + 1) % 3 == 0 && handleIndex < points.Count - 3)
				points[handleIndex + 2] = InternalUtils.SymmetricPt(
					points[handleIndex], points[handleIndex + 1]);
			// The same applies to a handle at index 3k+1, which updates index-2 through the anchor
			// at index-1; handleIndex > 3 excludes the first segment's handle.
			if ((handleIndex - 1) % 3 == 0 && handleIndex > 3)
				points[handleIndex - 2] = InternalUtils.SymmetricPt(
					points[handleIndex], points[handleIndex - 1]);

			// if this is an anchor point => set the adjacent points
			if (handleIndex % 3 == 0 && handleIndex > 0 && handleIndex < points.Count - 1)
			{
				// Dragging an interior anchor shifts both neighbouring handles by the link's
				// modify offset, so the tangents travel with it; the two end anchors are excluded.
				points[handleIndex - 1] = new Point(points[handleIndex - 1].X + link.modifyDX,
					points[handleIndex - 1].Y + link.modifyDY);
				points[handleIndex + 1] = new Point(points[handleIndex + 1].X + link.modifyDX,
					points[handleIndex + 1].Y + link.modifyDY);
			}
		}

		/// <summary>
		/// Merges a link segment with another link.
		/// </summary>
		public override bool MergeLinkSegments(DiagramLink link, int handleIndex)
		{
			// part is 0 for an anchor, 1 for the handle after an anchor, and 2 for the handle
			// before one. Only handles away from the link's two ends can trigger a merge.
			int part = handleIndex % 3;
			if (link.SegmentCount > 1 && part != 0 && handleIndex > 1 && handleIndex < link.ControlPoints.Count - 2)
			{
				PointCollection points = link.Points;
				Point breakPt = points[handleIndex];
				// With 7 points, handle 4 (part 1) pairs with anchor 3, and segOffset 2 removes
				// indices 2..4. Handle 2 (part 2) also pairs with anchor 3 and removes 2..4.
				// Either way the result is 4 points and one segment.
				int adjPt = (part == 1) ? handleIndex - 1 : handleIndex + 1;
				int segOffset = (part == 1) ? handleIndex - 2 : handleIndex;
				if (link.Parent.MergePoints(breakPt, points[adjPt]))
				{
					points.RemoveAt(segOffset);
					points.RemoveAt(segOffset);
					points.RemoveAt(segOffset);

					// notify subordinate group
					if (link.SubordinateGroup != null)
						link.SubordinateGroup.OnSplitLink(false, segOffset, 3);

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Splits a link segment with another link.
		/// </summary>
		public override int SplitLinkSegment(DiagramLink link, int segment, Point point)
		{
			// These are the four control points of the segment being split.
			Point[] srcPts = link.ControlPoints.GetArray().Skip(segment * 3).Take(4).ToArray();
			// The search uses about one subdivision per millimetre of segment length, with a
			// minimum of 5; a 3.2 mm segment gives 3, which is raised to 5.
			int subdivisions = (int)(SegmentLength(link, segment) / GraphicsUnit.Millimeter.Convert(1, link.MeasureUnit));
			subdivisions = Math.Max(5, subdivisions);

			Point[][] resultPts = Utilities.SplitBezier(
				srcPts,
				Utilities.NearestPointBezierParam(srcPts, point, subdivisions));
			int startIndex = segment * 3;
			Point[] firstHalf = resultPts[0];
			Point[] secondHalf = resultPts[1];

			PointCollection linkPts = link.ControlPoints;
			// The old end anchor is saved before the shared index is overwritten with the split
			// point. The three inserts then add one segment, so the old end moves from
			// startIndex+3 to startIndex+6.
			Point endPt = linkPts[startIndex + 3];
			linkPts[startIndex + 1] = firstHalf[1];
			linkPts[startIndex + 2] = firstHalf[2];
			linkPts[startIndex + 3] = point;

			linkPts.Insert(startIndex + 4, secondHalf[1]);
			linkPts.Insert(startIndex + 5, secondHalf[2]);
			linkPts.Insert(startIndex + 6, endPt);
			// The handle after the new anchor is recomputed from the handle before it and the
			// anchor, so the join stays continuous.
			linkPts[startIndex + 4] = InternalUtils.SymmetricPt(
				linkPts[startIndex + 2],
				linkPts[startIndex + 3]);
			// When another segment follows, the handle before the old end anchor is recomputed
			// from that anchor and the handle after it.
			if (startIndex + 7 < linkPts.Count)
				linkPts[startIndex + 5] = InternalUtils.SymmetricPt(
					linkPts[startIndex + 7],
					linkPts[startIndex + 6]);

			// notify subordinate group
			if (link.SubordinateGroup != null)
				link.SubordinateGroup.OnSplitLink(true, startIndex + 4, 3);

			// Returns the index of the newly inserted anchor.
			return startIndex + 3;
		}

		/// <summary>
		/// Draws the link path.
		/// </summary>
		public override void Draw(DiagramLink link, PointCollection pts, DrawingContext graphics, Pen p)
		{
			Porting.DrawBeziers(graphics, p, pts.GetArray());
		}

		/// <summary>
		/// Draws the intermediate shapes, located along the link.
		/// </summary>
		public override void DrawIntermediateShape(
			DrawingContext graphics, Shape intermediateShape, double shapeSize,
			DiagramLink link, PointCollection points, int segment,
			Pen pHeads, Brush intermediateBrush)
		{
			// The arrowhead sits at the segment's parameter midpoint. The point at t=0.45 gives an
			// approximate tangent direction for it.
			Point tail = Utilities.GetBezierPt(points, segment, .5);
			Point head = Utilities.GetBezierPt(points, segment, .45);
			DiagramLink.DrawArrowhead(
				graphics, pHeads, intermediateBrush, intermediateShape,
				new Point(50, 0), tail, head, shapeSize);
		}

		/// <summary>
		/// Override this to draw this type of handles for the link.
		/// </summary>
		public override void DrawHandle(DrawingContext graphics, Brush handlesBrush, Pen handlesPen, Rect rc, int index)
		{
			// Anchors (index multiple of 3) are drawn as ellipses and tangent handles as
			// rectangles.
			if (index % 3 > 0)
				Porting.DrawRectangle(graphics, handlesBrush, handlesPen, rc);
			else
				Porting.DrawEllipse(graphics, handlesBrush, handlesPen, rc);
		}

		/// <summary>
		/// Returns distance between a given point and the link path.
		/// </summary>
		public override double DistanceToLink(DiagramLink link, Point point)
		{
			PointCollection points = link.ControlPoints;
			return Utilities.DistToBezier(point, points, points.Count);
		}

		public override double DistanceToLink(DiagramLink link, Point point, ref int segmNum)
		{
			PointCollection points = link.ControlPoints;
			return Utilities.DistToBezier(point, points, out segmNum);
		}

		/// <summary>
		/// Returns a link converted to polyline representation.
		/// </summary>
		public override PointCollection ConvertToPolyline(DiagramLink link)
		{
			// The flattening tolerance is 0.75 mm expressed in the link's measure unit. Only one
			// figure is added to the path, so Figures[0] holds the whole flattened link.
			double tol = 0.75 * Constants.GetMillimeter(link.MeasureUnit);
			Point[] src = link.Points.GetArray();
                        PathGeometry path = Porting.newPathGeometry();
                        PathFigure lgm = new PathFigure();

			Porting.AddBezier(lgm, src);
			path.Figures.Add(lgm);
                        return new PointCollection(Porting.GetPathPoints(path.GetFlattenedPathGeometry(tol, ToleranceType.Absolute).Figures[0]));// Only one figure, one geometry
		}

		public override PointCollection ConvertSegmentToPolyline(DiagramLink link, int segmNum)
		{
			PointCollection ret = new PointCollection(0);
			Point[] approx = Utilities.ApproxBezier(
				link.Points.GetArray(), segmNum * 3, 30);
			ret.AddRange(approx);
			return ret;
		}

		public override double SegmentLength(DiagramLink link, int index)
		{
			PointCollection points = link.Points;
			int pos = index * 3;

			// The segment is approximated by a fixed count of sampled points, and the chord
			// lengths are summed, which slightly underestimates the true arc length.
			PointCollection dest = InternalUtils.ApproxBezier(
				new Point[] { points[pos++], points[pos++], points[pos++], points[pos] },
				0, 30);

			double length = 0;
			for (int i = 0; i < dest.Count-1; i++)
				length += Utilities.Distance(dest[i], dest[i+1]);

			return length;
		}

		public override Point SegmentCenter(DiagramLink link, int index)
		{
			PointCollection pts = link.Points;
			int startIndex = index * 3;
			double x0 = pts[startIndex].X;
			double y0 = pts[startIndex].Y;
			double x1 = pts[1 + startIndex].X;
			double y1 = pts[1 + startIndex].Y;
			double x2 = pts[2 + startIndex].X;
			double y2 = pts[2 + startIndex].Y;
			double x3 = pts[3 + startIndex].X;
			double y3 = pts[3 + startIndex].Y;

			double t = 0.5;
			// At t=0.5 the Bernstein weights are 1/8, 3/8, 3/8 and 1/8, so the result is (P0 + 3P1
			// + 3P2 + P3) / 8. This is the parameter midpoint, not the arc-length midpoint.
			double b0 = (1 - t) * (1 - t) * (1 - t);
			double b1 = 3 * t * (1 - t) * (1 - t);
			double b2 = 3 * t * t * (1 - t);
			double b3 = t * t * t;

			double x = b0 * x0 + b1 * x1 + b2 * x2 + b3 * x3;
			double y = b0 * y0 + b1 * y1 + b2 * y2 + b3 * y3;
			return new Point(x, y);
		}

		/// <summary>
		/// Performs smoothing of bezier links, if any.
		/// </summary>
		internal override void AssignOrthogonalPath(DiagramLink link, PointCollection points, double cornerRadius)
		{
			// Output is start, one handle, three points per interior corner, one handle, end. That
			// gives 3n-2 points, or n-1 segments, for n input points; 3 input points produce 7. At
			// least 2 input points are required.
			PointCollection prp = new PointCollection(0);
			prp.Add(points[0]);
			
			// first point from orthogonal sequence
			Vector v = points[1] - points[0];
			Vector vNorm = new Vector(v.X, v.Y);
			// A zero-length leg is left unscaled rather than normalized.
			if (vNorm.Length > 0)
			{
				vNorm.Normalize();
				vNorm *= cornerRadius;
			}
			prp.Add(points[0] + vNorm);

			// middle points from orthogonal sequence
			for (int i = 0; i < points.Count - 2; i++)
			{
				Point p0 = points[i + 0];
				Point p1 = points[i + 1];
				Point p2 = points[i + 2];
				Vector v0 = p0 - p1;
				Vector v1 = p2 - p1;
				Vector v0Norm = new Vector(v0.X, v0.Y);
				Vector v1Norm = new Vector(v1.X, v1.Y);

				double cur = cornerRadius;
				// The corner radius is clamped to a quarter of each adjacent leg, so the 2*cur
				// offsets stay within half a leg. For example, radius 10 with legs of 20 and 100
				// gives cur 5 and points 10 units along each leg.
				cur = Math.Min(cur, v0Norm.Length / 4.0);
				cur = Math.Min(cur, v1Norm.Length / 4.0);

				if (v0Norm.Length > 0)
				{
					v0Norm.Normalize();
					v0Norm *= cur;
				}
				if (v1Norm.Length > 0)
				{
					v1Norm.Normalize();
					v1Norm *= cur;
				}

				Point oc = p1 + (v0Norm + v1Norm);
				Point fst = p1 + 2 * v0Norm;
				Point snd = p1 + 2 * v1Norm;

				prp.Add(fst);
				prp.Add(oc); // ctrl
				prp.Add(snd);
			}

			// last point from orthogonal sequence
			int index = points.Count - 1;
			Vector v2 = points[index - 1] - points[index];
			Vector v2Norm = new Vector(v2.X, v2.Y);
			if (v2Norm.Length > 0)
			{
				v2Norm.Normalize();
				v2Norm *= cornerRadius;
			}
			prp.Add(points[index] + v2Norm);

			// end point of orthogonal sequence
			prp.Add(points[index]);

			// The rebuilt list replaces the link's points, then UpdateFromPoints refreshes the
			// state that depends on them.
			link.Points = prp;
			link.UpdateFromPoints(false);
		}
	}
}
