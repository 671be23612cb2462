/*
 * Edge for an abstract GT link that has no drawn route. Its points are the centers of its two
 * vertices, read fresh on each access, and writing points back through AVF, DVF, CCF or the Points
 * setter does nothing. Traits and runtime data live in dictionaries the edge owns, and the weight
 * is fixed at 1. WWV stores the option flags, and OXF then resolves the endpoints and either
 * attaches the edge to them or files it as ignored.
 */
extern alias common;
using System.Collections.Generic;
using System.Collections;
using IxvoTran.Geometry2D;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using common::IxvoTran.Animations;

namespace A {
	internal class VirtualItemEdge : LayoutItemEdgeBase {

		private GT link;
		private bool keepGroups;
		private bool ignoreLinkDirection;
		private bool ignoreReflexiveLinks;
		private bool containersAsSingleNodes;
		private bool ignoreRepeatingLinks;
		private VirtualItemVertex origin;
		private VirtualItemVertex destination;
		private System.Collections.Generic.Dictionary<object, object> traits;
		private System.Collections.Generic.Dictionary<object, object> runtimeData;
		private double weight;

		public VirtualItemEdge() {
			traits = new Dictionary<object, object>();
			runtimeData = new Dictionary<object, object>();
			weight = 1;
		}

		public void WWV(GT link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, MEF factory) {
			this.link = link;
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
		}


		/// <summary>
		/// The factory must return both endpoints as VirtualItemVertex objects, and each link the
		/// loops visit must be a VirtualItemEdge. The repeat rules match LinkItemEdge, plus one
		/// more: under ignoreReflexiveLinks, a link whose origin and destination are the same item
		/// is dropped too.
		/// </summary>
		public override void OXF(MEF factory) {
			origin = factory.PF(link.Origin, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as VirtualItemVertex;
			destination = factory.PF(link.Destination, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as VirtualItemVertex;

			bool repeat = false;
			UI otherLink = null;

			if (ignoreRepeatingLinks) {
				foreach (VirtualItemEdge i in origin.OutLinks) {
					if (i != this) {
						if (i.Destination == destination) {
							repeat = true;
							otherLink = i;
							break;
						}
					}
				}
				if (ignoreLinkDirection) {
					foreach (VirtualItemEdge i in origin.InLinks) {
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

			// A reflexive link with no earlier twin leaves otherLink null, so it lands in
			// IgnoredLinks but not in IgnoredLinksMap.
			if (ignoreReflexiveLinks) {
				if (link.Origin == link.Destination) {
					repeat = true;
				}
			}

			// For a self-link, origin and destination are one vertex, so the second pair of
			// removals finds nothing and returns.
			if (repeat) {
				factory.Links.Remove(this);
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
			base.QVF(points);
		}

		public override void AVF() {
		}

		public override void AVF(double offsetX, double offsetY) {
		}

		public override void DVF() {
		}

		public override WI PCF(WI node) {
			if (node == origin) {
				return destination;
			}
			return origin;
		}

		/// <summary>
		/// A coarse test on the union of both endpoints' bounds, not on the line between their
		/// centers. With neither endpoint set, NVF returns Rect.Empty and the test fails.
		/// </summary>
		public override bool FCF(Rect bounds) {
			Rect rect = NVF();
			rect.Intersect(bounds);
			return !rect.IsEmpty;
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

		/// <summary>
		/// Returns a new list on every read, so edits to it are not kept. An unset end is skipped,
		/// leaving one point or none.
		/// </summary>
		public override RI Points {
			get {
				RI ri = new RI();
				if (origin != null)
					ri.Add(origin.Center);
				if (destination != null)
					ri.Add(destination.Center);
				return ri;
			}
			set {
			}
		}

		public override ER VCF() {
			return null;
		}

		public override void CCF(List<PointI> points, ER data, RI linkPoints) {
		}

		public override Rect NVF() {
			Rect empty = Rect.Empty;
			if (origin != null) {
				empty = origin.Bounds;
				if (destination != null)
					empty.Union(destination.Bounds);
			} else if (destination != null) {
				empty = destination.Bounds;
			}
			return empty;
		}


		public override IDictionary Traits {
			get {
				return traits;
			}
		}

		public override IDictionary RuntimeData {
			get {
				return runtimeData;
			}
		}

		public override double Weight {
			get {
				return weight;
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
				return false;
			}
		}

	}

}
