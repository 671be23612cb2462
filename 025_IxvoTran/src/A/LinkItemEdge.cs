/*
 * Edge that wraps a DiagramLink for layout and writes the result back to it. One of two WWV calls
 * sets it up. The first stores the option flags and copies the link's control points, and OXF
 * later resolves the endpoints through the factory. The second binds the edge directly to two
 * vertices, as a straight segment between their centers standing for a single control point of the
 * link. Layout code then reads Points, Weight and Traits and may hand new points to QVF, and AVF
 * copies them onto the link.
 */
using System;
using IxvoTran.Diagramming.Wpf;
using System.Windows;
using System.Collections.Generic;
using IxvoTran.Geometry2D;
using System.Collections;

namespace A {
	internal class LinkItemEdge : LayoutItemEdgeBase {

		/// <summary>
		/// When true, AVF skips the CLV call for links whose points the layout did not modify.
		/// </summary>
		internal static bool RFF;

		private DiagramLink link;
		private double weight;
		private bool keepGroups;
		private bool ignoreLinkDirection;
		private bool ignoreReflexiveLinks;
		private bool containersAsSingleNodes;
		private bool ignoreRepeatingLinks;
		private DEF origin;
		private DEF destination;
		private RI points;
		/// <summary>
		/// -1 means the edge stands for the whole link. Any other value, set only by the second WWV
		/// overload, is the index of the one control point the edge stands for.
		/// </summary>
		private int pointIndex = -1;


		public LinkItemEdge() {
			
		}


		public void WWV(DiagramLink link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, MEF factory) {
			this.link = link;
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;

			DVF();
		}

		/// <summary>
		/// Registers as an out-link of origin and an in-link of destination immediately, without
		/// going through OXF's repeat check.
		/// </summary>
		public void WWV(DiagramLink link, int pointIndex, double weight, DEF origin, DEF destination) {
			this.link = link;
			this.pointIndex = pointIndex;
			this.origin = origin;
			this.destination = destination;
			this.weight = weight;

			points = new RI();
			points.Add(origin.Center);
			points.Add(destination.Center);

			this.origin.YWV(this);
			this.destination.MWV(this);
		}

		/// <summary>
		/// Resolves both ends of the link through the factory, then decides whether this edge
		/// repeats one already attached to the origin. With ignoreRepeatingLinks, another edge from
		/// the same origin to the same destination marks this one as a repeat. With
		/// ignoreLinkDirection as well, so does an edge from the destination back to the origin.
		/// The edge attached first is kept: with two links A to B processed in turn, the second
		/// finds the first in A's out-links and is filed in IgnoredLinksMap under it.
		/// </summary>
		public override void OXF(MEF factory) {
			origin = factory.PF(link.Origin, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as DEF;
			destination = factory.PF(link.Destination, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as DEF;

			bool repeat = false;
			UI otherLink = null;

			if (ignoreRepeatingLinks) {
				// Each out-link the loop visits must be a LinkItemEdge, or the loop's cast throws.
				foreach (LinkItemEdge i in origin.OutLinks) {
					if (i != this) {
						if (i.Destination == destination) {
							repeat = true;
							otherLink = i;
							break;
						}
					}
				}
				if (ignoreLinkDirection) {
					foreach (LinkItemEdge i in origin.InLinks) {
						if (i != this) {
							if (i.Origin == destination) {
								repeat = true;
								otherLink = i;
								break;
							}
						}
					}
				}
			}

			// A repeat leaves the factory's link list and both endpoints' in- and out-lists, then
			// is grouped under the edge it repeats.
			if (repeat) {
				bool removed = factory.Links.Remove(this);
				origin.BWV(this);
				origin.ZWV(this);
				destination.BWV(this);
				destination.ZWV(this);
				factory.IgnoredLinks.Add(this);
				if (otherLink != null) {
					List<UI> list = null;
					if (factory.IgnoredLinksMap.ContainsKey(otherLink))
						list = factory.IgnoredLinksMap[otherLink];
					else {
						list = new List<UI>();
						factory.IgnoredLinksMap.Add(otherLink, list);
					}
					list.Add(this);
				}
			} else {
				origin.YWV(this);
				destination.MWV(this);
			}
		}

		public override void QVF(ArrayList points) {
			// Points are dropped when there is no link or the link opts out of layout, and
			// IsModified then stays unchanged.
			if (link == null) {
				return;
			}
			if (link.IgnoreLayout) {
				return;
			}

			this.points = new RI(points);
			base.QVF(points);
		}

		/// <summary>
		/// Saves the link's AutoRoute value and turns silent auto-routing off while control points
		/// change, restoring it from the saved value at the end. A single-point edge writes only
		/// the first or last control point, and only when its index is one of those; a middle index
		/// writes nothing. A modified edge replaces all control points with its points shifted by
		/// the offset, so (100, 40) with offset (10, 5) becomes (110, 45). Otherwise CLV runs
		/// unless RFF is set.
		/// </summary>
		public override void AVF(double offsetX, double offsetY) {
			if (link == null) {
				return;
			}
			if (link.IgnoreLayout) {
				return;
			}

			bool autoRouted = link.AutoRoute;
			link.SilentAutoRoute = false;

			if (pointIndex != -1) {
				if (pointIndex == 0) {
					link.ControlPoints[0] = new Point(points[0].X + offsetX, points[0].Y + offsetY);
				}
				if (pointIndex == link.ControlPoints.Count - 1) {
					link.ControlPoints[link.ControlPoints.Count - 1] = new Point(points[points.Count - 1].X + offsetX, points[points.Count - 1].Y + offsetY);
				}
			}
			else if (IsModified) {
				link.ControlPoints.Clear();
				foreach (Point i in points) {
					link.ControlPoints.Add(new Point(i.X + offsetX, i.Y + offsetY));
				}
				link.UpdateFromPoints(false);
			}
			else if (!RFF) {
				link.CLV(Anchoring.Ignore);
			}
			
			link.SilentAutoRoute = autoRouted;
			link.ResetCrossings();
			link.UpdateFromPoints();
		}

		/// <summary>
		/// Copies the link's current control points, so an unmodified edge starts from the drawn
		/// route.
		/// </summary>
		public override void DVF() {
			points = new RI(link.ControlPoints);
		}

		/// <summary>
		/// Returns the opposite end. Any node other than Destination, even one not on the edge,
		/// yields Destination. It reads the overridable Origin and Destination, so
		/// ReversedLinkItemEdge swaps both consistently.
		/// </summary>
		public override WI PCF(WI node) {
			if (node == Destination) {
				return Origin;
			}
			return Destination;
		}

		public override ER VCF() {
			if (link == null) {
				return null;
			}
			return ((HR)link).VCF();
		}

		public override void CCF(List<PointI> points, ER data, RI linkPoints) {
			if (link == null) {
				return;
			}
			((HR)link).CCF(points, data, linkPoints);
		}

		/// <summary>
		/// Hit test of the polyline against a rectangle. It rejects when the point bounds miss the
		/// rectangle, and accepts when those bounds lie inside it or any point does. Otherwise it
		/// tests each segment against the four sides: a segment from (-10, 5) to (20, 5) against
		/// (0, 0, 10, 10) has no point inside but crosses the left side, so it hits.
		/// </summary>
		public override bool FCF(Rect bounds) {
			Rect rect = NVF();
			if (!rect.IntersectsWith(bounds))
				return false;
			if (bounds.Contains(rect))
				return true;
			foreach (Point i in points)
				if (bounds.Contains(i))
					return true;
			var vertex = new Point[] { new Point(bounds.Left, bounds.Top), 
				           new Point(bounds.Right, bounds.Top),
				           new Point(bounds.Right, bounds.Bottom), 
				           new Point(bounds.Left, bounds.Bottom)};
			for (int i = 0; i < points.Count - 1; i++) {
				for (int j = 0; j < 4; j++) {
					Point segmentStart = points[i];
					Point segmentEnd = points[i + 1];
					Point edgeStart = vertex[j];
					Point edgeEnd = vertex[(j + 1) % 4];
					if (IxvoTran.Utilities.Intersect(segmentStart, segmentEnd, edgeStart, edgeEnd))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Bounding rectangle of all points, seeded from the first and last and widened by those
		/// between. At least one point is required, and a single point gives a zero-size rectangle.
		/// </summary>
		public override Rect NVF() {
			Point point = points[0];
			Point point2 = points[points.Count - 1];
			double left = Math.Min(point.X, point2.X);
			double right = Math.Max(point.X, point2.X);
			double top = Math.Min(point.Y, point2.Y);
			double bottom = Math.Max(point.Y, point2.Y);
			for (int i = 1; i < points.Count - 1; i++) {
				left = Math.Min(left, points[i].X);
				top = Math.Min(top, points[i].Y);
				right = Math.Max(right, points[i].X);
				bottom = Math.Max(bottom, points[i].Y);
			}
			return new Rect(left, top, right - left, bottom - top);
		}


		public override WI Origin {
			get {
				return origin;
			}
		}

		public override WI Destination {
			get {
				return destination;
			}
		}

		public override RI Points {
			get {
				return points;
			}
			set {
				points = value;
			}
		}

		public override IDictionary Traits {
			get {
				return link.LayoutTraits;
			}
		}

		/// <summary>
		/// Per-link storage kept on the link under OD.V. Any value there that is not a Hashtable is
		/// replaced by a new one, so repeated reads share one table.
		/// </summary>
		public override IDictionary RuntimeData {
			get {
				IDictionary hashtable = link.TFV(OD.V) as IDictionary;
				if (!(hashtable is Hashtable)) {
					hashtable = new Hashtable();
					link.SFV(OD.V, hashtable);
				}
				return hashtable;
			}
		}


		/// <summary>
		/// A single-point edge reports the weight it was given; any other edge reports the link's
		/// own weight.
		/// </summary>
		public override double Weight {
			get {
				if (pointIndex != -1) {
					return weight;
				}
				return link.Weight;
			}
		}

		public DiagramLink Link {
			get {
				return link;
			}
		}

		public override object Owner {
			get {
				return link;
			}
		}

		public override bool IsFrozen {
			get {
				return false;
			}
		}

		public override bool IgnoreLayout {
			get {
				return link.IgnoreLayout;
			}
		}

		/// <summary>
		/// An anchor index of -1 means that end is not anchored.
		/// </summary>
		public override bool OriginAnchored {
			get {
				return link.OriginAnchor != -1;
			}
		}

		public override bool DestinationAnchored {
			get {
				return link.DestinationAnchor != -1;
			}
		}

	}
}
