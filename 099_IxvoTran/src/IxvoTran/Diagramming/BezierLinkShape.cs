using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
	internal class BezierLinkShape : LinkShapeBase
	{
		public static BezierLinkShape Instance = new BezierLinkShape();

		/// <summary>
		/// Control points hold 3n+1 entries for n Bezier segments: indices 0, 3, 6 and so on are
		/// end points, and the two points between each pair are tangents.
		/// </summary>
		public override void AdjustControlPoints(DiagramLink link, Point mouse, InteractionState state)
		{
			var points = link.ControlPoints;
			var old = (state.OriginalStates[link] as DiagramLinkState).ControlPoints;
			// If a point was added or removed during the drag, the saved state no longer lines up
			// by index, so no coupling is applied.
			if (points.Count != old.Count)
				return;

			var handle = state.AdjustmentHandle.Index;

			// For a handle with index 2 mod 3 (the tangent just before a joint), this mirrors it
			// through the joint onto the next tangent to keep the curve smooth. It is skipped on
			// the last segment because there is no following tangent.
			if ((handle + 1) % 3 == 0 && handle < points.Count - 3)
				points[handle + 2] = Utilities.MirrorAbout(points[handle], points[handle + 1]);
			// For a handle with index 1 mod 3 (the tangent just after a joint), this mirrors it
			// back onto the previous tangent. Index 1 is excluded because point 0 is the link's
			// start, not a joint.
			if ((handle - 1) % 3 == 0 && handle > 3)
				points[handle - 2] = Utilities.MirrorAbout(points[handle], points[handle - 1]);

			// Dragging an interior joint carries both of its tangents by the same drag vector from
			// their original positions. Link ends are left alone.
			if (handle % 3 == 0)
			{
				if (handle > 0 && handle < points.Count - 1)
				{
					points[handle - 1] = old[handle - 1] + state.InitialVector;
					points[handle + 1] = old[handle + 1] + state.InitialVector;
				}
			}
		}
		
		/// <summary>
		/// Fills in a path figure.
		/// </summary>
		/// <param name="link">A link subject to adjustment.</param>
		/// <param name="points">An array of point with 1 point less than actual number of point in the link.</param>
		/// <param name="first">The start point of the link.</param>
		/// <param name="figure">The figure to fill.</param>
		public override void FillFigure(DiagramLink link, Point[] points, Vector first, PathGeometry geometry, PathFigure figure)
		{
			Utilities.AddBeziers(figure, points);
		}

		/// <summary>
		/// Draws a link's segment's label at a specified offset from its middle.
		/// </summary>
		/// <param name="offset">An offset length from the middle point of a link's segment.</param>
		public override void DrawLabelAt(Shape parent, double offset, DiagramLink link, List<Point> pts, int i, Path highlightPath, bool selected, List<Path> figure)
		{
			// Takes the segment's point at t = 0.5 as the label anchor, and a point at t = 0.45
			// slightly before it to give the local direction for orienting the label.
			var center = Utilities.GetBezierPt(pts, i, 0.5);
			var partial = Utilities.GetBezierPt(pts, i, 0.45);
			link.DrawLabelAt(parent, offset, highlightPath, selected, figure, center, partial);
		}

		/// <summary>
		/// Measures shortest distance between a point and a link.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Distance to links in visible unit.</returns>
		public override double DistanceToLink(DiagramLink link, Point point)
		{
			var pts = link.ControlPoints;
			// Only the segment count is passed, so the distance always covers every Bezier segment
			// on the link.
			return Utilities.DistToBezier(point, pts, pts.Count);
		}
		
		/// <summary>
		/// Measures shortest distance between a point and a link.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Distance to links in visible unit.</returns>
		public override double DistanceToLink(DiagramLink link, Point point, ref int result)
		{
			var pts = link.ControlPoints;
			return Utilities.DistToBezier(point, pts, pts.Count);
		}

		/// <summary>
		/// Returns approximated points along all segments.
		/// </summary>
		public override List<Point> GetApproxPointsBetween(DiagramLink link, int segment)
		{
			var all = new List<Point>();
			var pts = link.ControlPoints.ToArray();
			// Segment seg begins at control point seg * 3. For example, with 7 points, segment 1
			// spans indices 3 to 6.
			for (int seg = 0; seg < link.SegmentCount; ++seg)
			{
				var ext = Utilities.ApproxBezier(pts, seg * 3, segment);
				all.AddRange(ext);
			}

			return all;
		}

		/// <summary>
		/// Returns approximated points for a segment.
		/// </summary>
		public override List<Point> GetApproxPointsBetweenActual(DiagramLink link, int segment)
		{
			var all = new List<Point>();
			// A single segment is always sampled at 30 steps, whatever the sampling argument of
			// the other method.
			var pts = Utilities.ApproxBezier(link.ControlPoints.ToArray(), segment*3, 30);
			all.AddRange(pts);

			return all;
		}
	}
}
