using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Written from its caller LinkBehavior.DrawCrossingLink, which draws each segment from the
	// items of CreateSegmentList: an empty list means a plain straight segment; otherwise the items
	// run from the segment's start to its end with the two ends of every crossing gap between,
	// so that even gaps are drawn as lines and odd gaps are the crossings (bridged by arcs of
	// radius Distance, or left open).
	public partial class DiagramLink
	{
		/// <summary>
		/// A point along a segment where drawing changes between line and crossing.
		/// </summary>
		internal sealed class SegmentItem
		{
			public SegmentItem(PointF location, float distance)
			{
				Location = location;
				Distance = distance;
			}

			/// <summary>
			/// Gets the point on the segment.
			/// </summary>
			public PointF Location { get; private set; }

			/// <summary>
			/// Gets the radius of the arcs that bridge the crossing gap starting here.
			/// </summary>
			public float Distance { get; private set; }
		}

		/// <summary>
		/// The crossing items of each segment of a link.
		/// </summary>
		internal sealed class SegmentList
		{
			private readonly List<List<SegmentItem>> items = new List<List<SegmentItem>>();

			/// <summary>
			/// Gets the item lists, one per segment in segment order.
			/// </summary>
			public List<List<SegmentItem>> Items
			{
				get { return items; }
			}
		}

		/// <summary>
		/// Gets the radius of the crossing gaps: the link's own CrossingRadius when set, else the
		/// diagram's.
		/// </summary>
		internal float EffectiveCrossingRadius
		{
			get
			{
				if (crossingRadius > 0)
					return crossingRadius;
				return Parent != null ? Parent.CrossingRadius : 1.5f;
			}
		}

		/// <summary>
		/// Finds where the segments of this link cross the links drawn below it and returns a gap of twice the crossing radius about each crossing. Gaps
		/// that would reach past the segment ends are dropped, and overlapping gaps are merged.
		/// </summary>
		internal SegmentList CreateSegmentList()
		{
			SegmentList result = new SegmentList();
			PointCollection pts = ControlPoints;
			float radius = EffectiveCrossingRadius;

			// The links drawn before this one (by layer, z-index, then the order they were
			// added) are below it.
			List<DiagramLink> below = new List<DiagramLink>();
			if (Parent != null && radius > 0)
			{
				foreach (DiagramItem item in Parent.GetItemsInDrawingOrder())
				{
					if (item == this)
						break;
					DiagramLink other = item as DiagramLink;
					if (other == null || !other.Visible || other.Shape == LinkShape.Bezier)
						continue;
					below.Add(other);
				}
			}

			for (int i = 0; i < pts.Count - 1; i++)
			{
				List<SegmentItem> segItems = new List<SegmentItem>();
				result.Items.Add(segItems);

				PointF a = pts[i], b = pts[i + 1];
				float length = Utilities.Distance(a, b);
				if (below.Count == 0 || length <= 2 * radius)
					continue;

				List<float> crossings = new List<float>();
				foreach (DiagramLink other in below)
				{
					PointCollection op = other.ControlPoints;
					for (int k = 0; k < op.Count - 1; k++)
					{
						float t;
						if (IntersectSegments(a, b, op[k], op[k + 1], out t))
							crossings.Add(t * length);
					}
				}
				if (crossings.Count == 0)
					continue;
				crossings.Sort();

				// Gaps [d - r, d + r] along the segment, merged where they overlap.
				List<float> gapStarts = new List<float>(), gapEnds = new List<float>();
				foreach (float d in crossings)
				{
					float start = d - radius, end = d + radius;
					if (start <= 0 || end >= length)
						continue;
					int last = gapEnds.Count - 1;
					if (last >= 0 && start <= gapEnds[last])
						gapEnds[last] = Math.Max(gapEnds[last], end);
					else
					{
						gapStarts.Add(start);
						gapEnds.Add(end);
					}
				}
				if (gapStarts.Count == 0)
					continue;

				float arc = radius / 2;
				segItems.Add(new SegmentItem(a, arc));
				for (int g = 0; g < gapStarts.Count; g++)
				{
					segItems.Add(new SegmentItem(PointAlong(a, b, gapStarts[g] / length), arc));
					segItems.Add(new SegmentItem(PointAlong(a, b, gapEnds[g] / length), arc));
				}
				segItems.Add(new SegmentItem(b, arc));
			}

			return result;
		}

		private static PointF PointAlong(PointF a, PointF b, float t)
		{
			return new PointF(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
		}

		/// <summary>
		/// Intersects segment a-b with segment c-d; t is the position of the crossing along a-b
		/// (0 at a, 1 at b). Parallel and touching-at-the-ends segments do not cross.
		/// </summary>
		private static bool IntersectSegments(PointF a, PointF b, PointF c, PointF d, out float t)
		{
			t = 0;
			float rX = b.X - a.X, rY = b.Y - a.Y;
			float sX = d.X - c.X, sY = d.Y - c.Y;
			float denom = rX * sY - rY * sX;
			if (Math.Abs(denom) < 1e-6f)
				return false;
			float qpX = c.X - a.X, qpY = c.Y - a.Y;
			float tt = (qpX * sY - qpY * sX) / denom;
			float u = (qpX * rY - qpY * rX) / denom;
			const float eps = 1e-4f;
			if (tt <= eps || tt >= 1 - eps || u <= eps || u >= 1 - eps)
				return false;
			t = tt;
			return true;
		}
	}
}
