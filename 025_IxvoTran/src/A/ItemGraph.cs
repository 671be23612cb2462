/*
 * Turns diagram items into a layout graph and writes the layout results back to the diagram.
 * ItemGraph gets its factory from CreateFactory. Build hands that factory every node item, then
 * any extra link items, each with five option flags. It then calls the factory's KE and adopts the
 * factory's Nodes and Links as its own collections. The link classes wrap either a DiagramLink or
 * a virtual link item, and their BME resolves both ends through the same factory, optionally
 * dropping repeats. Sync later pushes node and link geometry back, shifted by Offset. Reversed
 * classes swap ends and in/out lists, and Virtual classes read from a VirtualizingDiagram's
 * VirtualNodes and VirtualLinks.
 */
extern alias common;
using IxvoTran.Graphs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	/// <summary>
	/// Wraps one DiagramLink. The link keeps its own list of route points, which layout code reads
	/// and replaces, and both end nodes are held as YOE. pointIndex stays -1 unless the second KTK
	/// overload set it.
	/// </summary>
	class ItemGraphLink : EXE
	{
		public ItemGraphLink()
		{
		}

		/// <summary>
		/// Stores the link and the five flags for a later BME call, which resolves the end nodes.
		/// Until BME runs, origin and destination are null. WKE seeds points from the link's
		/// current control points.
		/// </summary>
		public void KTK(IxvoTran.Diagramming.Wpf.DiagramLink diagramLink, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, GOE factory)
		{
			link = diagramLink;
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
			WKE();
		}

		/// <summary>
		/// Builds a link between two nodes that already exist, with an explicit weight and a
		/// two-point path from the nodes' centers. The link registers itself with both ends at once
		/// instead of waiting for BME. A pointIndex other than -1 later makes Weight return
		/// linkWeight, and it makes RKE move only the control point at that index.
		/// </summary>
		public void KTK(IxvoTran.Diagramming.Wpf.DiagramLink diagramLink, int index, double linkWeight, YOE originNode, YOE destinationNode)
		{
			link = diagramLink;
			pointIndex = index;
			origin = originNode;
			destination = destinationNode;
			weight = linkWeight;
			points = new LF();
			points.Add(originNode.Center);
			points.Add(destinationNode.Center);
			origin.MTK(this);
			destination.OTK(this);
		}

		/// <summary>
		/// Resolves both ends by passing link.Origin and link.Destination, with the stored flags,
		/// to the factory's NE, then cast as YOE. When ignoreRepeatingLinks is set, a later link
		/// between the same pair is detached and recorded instead of registered. The links already
		/// registered therefore win: with L1 A→B registered, a second L2 A→B is found and ends up
		/// in IgnoredLinksMap[L1].
		/// </summary>
		public override void BME(GOE factory)
		{
			origin = factory.NE(link.Origin, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as YOE;
			destination = factory.NE(link.Destination, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as YOE;
			bool duplicate = false;
			HF duplicateOf = null;
			if (ignoreRepeatingLinks)
			{
				// The foreach casts each entry, so every link in origin.OutLinks must be an
				// ItemGraphLink or the loop throws InvalidCastException.
				foreach (ItemGraphLink outLink in origin.OutLinks)
				{
					// The link itself is skipped so it never counts as its own repeat.
					if (outLink == this)
					{
						continue;
					}
					if (outLink.Destination == destination)
					{
						duplicate = true;
						duplicateOf = outLink;
						break;
					}
				}
				// With direction ignored, a link from destination into origin also counts as a
				// repeat of this one.
				if (ignoreLinkDirection)
				{
					foreach (ItemGraphLink inLink in origin.InLinks)
					{
						if (inLink == this)
						{
							continue;
						}
						if (inLink.Origin == destination)
						{
							duplicate = true;
							duplicateOf = inLink;
							break;
						}
					}
				}
			}
			// The repeat is taken out of the factory's link list and unhooked from both ends
			// through VTK and XTK, so layout never sees it. It stays reachable through
			// IgnoredLinks.
			if (duplicate)
			{
				bool removed = factory.Links.Remove(this);
				origin.VTK(this);
				origin.XTK(this);
				destination.VTK(this);
				destination.XTK(this);
				factory.IgnoredLinks.Add(this);
				// In this class duplicateOf is always set whenever duplicate is true; the check
				// matters only in the virtual variant.
				if (duplicateOf != null)
				{
					List<HF> ignored = null;
					// Gets or creates the list for the kept link, so several repeats of one link
					// collect in the same list.
					if (factory.IgnoredLinksMap.ContainsKey(duplicateOf))
					{
						ignored = factory.IgnoredLinksMap[duplicateOf];
					}
					else
					{
						ignored = new List<HF>();
						factory.IgnoredLinksMap.Add(duplicateOf, ignored);
					}
					ignored.Add(this);
				}
			}
			else
			{
				// Non-repeats are registered with origin through MTK and with destination through
				// OTK, the same calls the second KTK overload makes.
				origin.MTK(this);
				destination.OTK(this);
			}
		}

		/// <summary>
		/// Links without a DiagramLink, and links whose DiagramLink has IgnoreLayout set, keep
		/// their points unchanged.
		/// </summary>
		public override void UKE(ArrayList newPoints)
		{
			if (link == null)
			{
				return;
			}
			if (link.IgnoreLayout)
			{
				return;
			}
			// points is rebuilt from newPoints before the base class handles them.
			points = new LF((ICollection)newPoints);
			base.UKE(newPoints);
		}

		/// <summary>
		/// Writes this link's layout result back to the DiagramLink, adding (offsetX, offsetY) to
		/// every coordinate. Only one of three cases runs. A link from the second KTK overload
		/// moves one endpoint. A modified link gets all its control points replaced. Otherwise,
		/// while the static DEE is false, the link is re-anchored through WPK. Example: points
		/// (10,20),(50,20) with offset (5,5) become control points (15,25),(55,25).
		/// </summary>
		public override void RKE(double offsetX, double offsetY)
		{
			if (link == null)
			{
				return;
			}
			if (link.IgnoreLayout)
			{
				return;
			}
			// SilentAutoRoute is turned off during the update and then set back to the value the
			// link's AutoRoute had on entry.
			bool autoRoute = link.AutoRoute;
			link.SilentAutoRoute = false;
			// Here points is the two-center list from the second KTK overload, so its first and
			// last entries give the new endpoint positions.
			if (pointIndex != -1)
			{
				if (pointIndex == 0)
				{
					link.ControlPoints[0] = new Point(points[0].X + offsetX, points[0].Y + offsetY);
				}
				if (pointIndex == link.ControlPoints.Count - 1)
				{
					link.ControlPoints[link.ControlPoints.Count - 1] = new Point(points[points.Count - 1].X + offsetX, points[points.Count - 1].Y + offsetY);
				}
			}
			else if (IsModified)
			{
				// All control points are cleared first, so the link ends up with exactly as many
				// control points as points has.
				link.ControlPoints.Clear();
				foreach (Point point in points)
				{
					link.ControlPoints.Add(new Point(point.X + offsetX, point.Y + offsetY));
				}
				link.UpdateFromPoints(false);
			}
			else if (!DEE)
			{
				// DEE is static, so setting it changes this branch for every ItemGraphLink at
				// once.
				link.WPK(IxvoTran.Diagramming.Wpf.Anchoring.Ignore);
			}
			// Crossings are reset and the link is updated from its points in all three cases.
			link.SilentAutoRoute = autoRoute;
			link.ResetCrossings();
			link.UpdateFromPoints();
		}

		/// <summary>
		/// Rebuilds points from the DiagramLink's current control points.
		/// </summary>
		public override void WKE()
		{
			points = new LF((ICollection)link.ControlPoints);
		}

		/// <summary>
		/// Returns the opposite end. Any node other than Destination, including one not on this
		/// link, yields Destination. The test goes through the virtual Origin and Destination
		/// properties, so reversed links still return the other end.
		/// </summary>
		public override TF JKE(TF node)
		{
			if (node == Destination)
			{
				return Origin;
			}
			return Destination;
		}

		/// <summary>
		/// Returns null when there is no DiagramLink. Otherwise the link must be castable to DL, or
		/// the cast throws.
		/// </summary>
		public override VL ZKE()
		{
			if (link == null)
			{
				return null;
			}
			return ((DL)link).ZKE();
		}

		/// <summary>
		/// Like ZKE, this silently does nothing without a DiagramLink and otherwise forwards all
		/// three arguments.
		/// </summary>
		public override void QKE(System.Collections.Generic.List<IxvoTran.Geometry2D.PointI> gridPoints, VL grid, LF linkPoints)
		{
			if (link == null)
			{
				return;
			}
			((DL)link).QKE(gridPoints, grid, linkPoints);
		}

		/// <summary>
		/// Tests whether the polyline touches rect, cheapest checks first: reject on disjoint
		/// bounds, accept when rect holds the whole bounds or any vertex, and then test every
		/// segment against every edge. Example: segment (0,5)-(20,5) and rect (5,0,10,10) fail the
		/// first three checks, but the segment crosses the left edge from (5,10) to (5,0), so the
		/// result is true.
		/// </summary>
		public override bool AKE(Rect rect)
		{
			Rect bounds = GKE();
			if (!bounds.IntersectsWith(rect))
			{
				return false;
			}
			if (rect.Contains(bounds))
			{
				return true;
			}
			foreach (Point point in points)
			{
				if (!rect.Contains(point))
				{
					continue;
				}
				return true;
			}
			// The corners run around the rect, so (i + 1) % 4 visits the four edges and closes
			// with the left edge.
			Point[] corners = new Point[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
			int index = 0;
			// With one point, last is 0 and no segment is tested.
			int last = points.Count - 1;
			while (index < last)
			{
				for (int i = 0; i < 4; i++)
				{
					Point segmentStart = points[index];
					Point segmentEnd = points[index + 1];
					Point edgeStart = corners[i];
					Point edgeEnd = corners[(i + 1) % 4];
					if (IxvoTran.Utilities.Intersect(segmentStart, segmentEnd, edgeStart, edgeEnd))
					{
						return true;
					}
				}
				index++;
			}
			return false;
		}

		/// <summary>
		/// Returns the axis-aligned box around all points, seeded from the first and last points
		/// and widened by the inner ones. points must hold at least one entry, or points[0] throws.
		/// Example: (0,0),(10,5),(4,-3) gives Rect(0,-3,10,8).
		/// </summary>
		public override Rect GKE()
		{
			Point first = points[0];
			Point last = points[points.Count - 1];
			double minX = Math.Min(first.X, last.X);
			double maxX = Math.Max(first.X, last.X);
			double minY = Math.Min(first.Y, last.Y);
			double maxY = Math.Max(first.Y, last.Y);
			for (int i = 1; i < points.Count - 1; i++)
			{
				minX = Math.Min(minX, points[i].X);
				minY = Math.Min(minY, points[i].Y);
				maxX = Math.Max(maxX, points[i].X);
				maxY = Math.Max(maxY, points[i].Y);
			}
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		public override TF Origin
		{
			get
			{
				return origin;
			}
		}

		public override TF Destination
		{
			get
			{
				return destination;
			}
		}

		public override LF Points
		{
			get
			{
				return points;
			}
			set
			{
				points = value;
			}
		}

		/// <summary>
		/// Layout traits come straight from the DiagramLink, so they are shared with it.
		/// </summary>
		public override IDictionary Traits
		{
			get
			{
				return link.LayoutTraits;
			}
		}

		/// <summary>
		/// Keeps the runtime data on the DiagramLink under the key XQ.P, read through FEK and
		/// stored through IEK. The first read creates it, so repeated calls return the same table.
		/// </summary>
		public override IDictionary RuntimeData
		{
			get
			{
				IDictionary data = link.FEK(XQ.P) as IDictionary;
				// Any stored value that is not a Hashtable, null included, is replaced by a new
				// empty Hashtable.
				if (!(data is Hashtable))
				{
					data = new Hashtable();
					link.IEK(XQ.P, data);
				}
				return data;
			}
		}

		/// <summary>
		/// Links from the second KTK overload report their own stored weight; all others report the
		/// DiagramLink's Weight.
		/// </summary>
		public override double Weight
		{
			get
			{
				if (pointIndex != -1)
				{
					return weight;
				}
				return link.Weight;
			}
		}

		public IxvoTran.Diagramming.Wpf.DiagramLink Link
		{
			get
			{
				return link;
			}
		}

		public override object Owner
		{
			get
			{
				return link;
			}
		}

		public override bool IsFrozen
		{
			get
			{
				return false;
			}
		}

		public override bool IgnoreLayout
		{
			get
			{
				return link.IgnoreLayout;
			}
		}

		/// <summary>
		/// An anchor index of -1 means the end has no anchor.
		/// </summary>
		public override bool OriginAnchored
		{
			get
			{
				return link.OriginAnchor != -1;
			}
		}

		public override bool DestinationAnchored
		{
			get
			{
				return link.DestinationAnchor != -1;
			}
		}

		/// <summary>
		/// Static flag shared by all instances; when true, RKE leaves links that have no layout
		/// changes untouched.
		/// </summary>
		internal static bool DEE;

		private IxvoTran.Diagramming.Wpf.DiagramLink link;

		/// <summary>
		/// -1 marks a link built by the first KTK overload; any other value is the control point
		/// index that RKE updates.
		/// </summary>
		private int pointIndex = -1;

		private double weight;

		private bool keepGroups;

		private bool ignoreLinkDirection;

		private bool ignoreReflexiveLinks;

		private bool containersAsSingleNodes;

		private bool ignoreRepeatingLinks;

		private YOE origin;

		private YOE destination;

		/// <summary>
		/// Route points owned by this wrapper; RKE copies them to the DiagramLink, and GKE and AKE
		/// measure them.
		/// </summary>
		private LF points;
	}

	/// <summary>
	/// Wraps a virtual link item of type BJ. The link owns its trait and runtime dictionaries, and
	/// its weight is fixed at 1. It has no route of its own: Points is derived from the end nodes,
	/// and the write-back methods do nothing.
	/// </summary>
	class VirtualItemGraphLink : EXE
	{
		public VirtualItemGraphLink()
		{
			traits = new System.Collections.Generic.Dictionary<object, object>();
			runtimeData = new System.Collections.Generic.Dictionary<object, object>();
			weight = 1;
		}

		/// <summary>
		/// Stores the link and flags only; the ends stay null until BME runs.
		/// </summary>
		public void KTK(BJ virtualLink, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, GOE factory)
		{
			link = virtualLink;
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
		}

		/// <summary>
		/// Resolves ends through the factory like ItemGraphLink.BME, but the ends are cast to NXE
		/// here. It also drops self-loops when ignoreReflexiveLinks is set. A dropped self-loop has
		/// no duplicateOf, so it lands in IgnoredLinks but not in IgnoredLinksMap.
		/// </summary>
		public override void BME(GOE factory)
		{
			origin = factory.NE(link.Origin, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as NXE;
			destination = factory.NE(link.Destination, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as NXE;
			bool duplicate = false;
			HF duplicateOf = null;
			
			if (ignoreRepeatingLinks)
			{
				foreach (VirtualItemGraphLink outLink in origin.OutLinks)
				{
					if (outLink == this)
					{
						continue;
					}
					if (outLink.Destination == destination)
					{
						duplicate = true;
						duplicateOf = outLink;
						break;
					}
				}
				if (ignoreLinkDirection)
				{
					foreach (VirtualItemGraphLink inLink in origin.InLinks)
					{
						if (inLink == this)
						{
							continue;
						}
						if (inLink.Origin == destination)
						{
							duplicate = true;
							duplicateOf = inLink;
							break;
						}
					}
				}
			}
			// The self-loop test compares the underlying link's Origin and Destination items, not
			// the resolved nodes.
			if (ignoreReflexiveLinks)
			{
				if (link.Origin == link.Destination)
				{
					duplicate = true;
				}
			}
			if (duplicate)
			{
				bool removed = factory.Links.Remove(this);
				origin.VTK(this);
				origin.XTK(this);
				destination.VTK(this);
				destination.XTK(this);
				factory.IgnoredLinks.Add(this);
				if (duplicateOf != null)
				{
					List<HF> ignored = null;
					if (factory.IgnoredLinksMap.ContainsKey(duplicateOf))
					{
						ignored = factory.IgnoredLinksMap[duplicateOf];
					}
					else
					{
						ignored = new List<HF>();
						factory.IgnoredLinksMap.Add(duplicateOf, ignored);
					}
					ignored.Add(this);
				}
			}
			else
			{
				origin.MTK(this);
				destination.OTK(this);
			}
		}

		/// <summary>
		/// Points is derived from the end nodes, so the new points only reach the base class.
		/// </summary>
		public override void UKE(ArrayList newPoints)
		{
			base.UKE(newPoints);
		}

		public override void RKE()
		{
		}

		public override void RKE(double offsetX, double offsetY)
		{
		}

		public override void WKE()
		{
		}

		/// <summary>
		/// Compares against the origin field, so any node that is not the origin, including a
		/// foreign one, yields origin.
		/// </summary>
		public override TF JKE(TF node)
		{
			if (node == origin)
			{
				return destination;
			}
			return origin;
		}

		/// <summary>
		/// Tests only the box around both end nodes, not a path. With both ends null the box is
		/// Rect.Empty and the result is false.
		/// </summary>
		public override bool AKE(Rect rect)
		{
			Rect bounds = GKE();
			// Rect.Intersect turns bounds into Rect.Empty when the two do not meet; touching edges
			// leave a zero-width rect that is not empty.
			bounds.Intersect(rect);
			return !bounds.IsEmpty;
		}

		public override TF Origin
		{
			get
			{
				return origin;
			}
		}

		public override TF Destination
		{
			get
			{
				return destination;
			}
		}

		/// <summary>
		/// Builds a fresh list on each read, with 0, 1 or 2 center points depending on which ends
		/// are set.
		/// </summary>
		public override LF Points
		{
			get
			{
				LF result = new LF();
				if (origin != null)
				{
					result.Add(origin.Center);
				}
				if (destination != null)
				{
					result.Add(destination.Center);
				}
				return result;
			}
			// Assigned points are discarded, since the getter always derives them from the ends.
			set
			{
			}
		}

		public override VL ZKE()
		{
			return null;
		}

		public override void QKE(System.Collections.Generic.List<IxvoTran.Geometry2D.PointI> gridPoints, VL grid, LF linkPoints)
		{
		}

		/// <summary>
		/// Union of both end nodes' bounds, or the bounds of whichever end is set, or Rect.Empty
		/// when neither is.
		/// </summary>
		public override Rect GKE()
		{
			Rect rect = Rect.Empty;
			if (origin != null)
			{
				rect = origin.Bounds;
				if (destination != null)
				{
					rect.Union(destination.Bounds);
				}
			}
			else if (destination != null)
			{
				rect = destination.Bounds;
			}
			return rect;
		}

		public override IDictionary Traits
		{
			get
			{
				return traits;
			}
		}

		public override IDictionary RuntimeData
		{
			get
			{
				return runtimeData;
			}
		}

		public override double Weight
		{
			get
			{
				return weight;
			}
		}

		public override object Owner
		{
			get
			{
				return link;
			}
		}

		public override bool IsFrozen
		{
			get
			{
				return false;
			}
		}

		public override bool IgnoreLayout
		{
			get
			{
				return false;
			}
		}

		private BJ link;

		private bool keepGroups;

		private bool ignoreLinkDirection;

		private bool ignoreReflexiveLinks;

		private bool containersAsSingleNodes;

		private bool ignoreRepeatingLinks;

		private NXE origin;

		private NXE destination;

		private System.Collections.Generic.Dictionary<object, object> traits;

		private System.Collections.Generic.Dictionary<object, object> runtimeData;

		private double weight;
	}

	/// <summary>
	/// Layout graph over diagram items. The option flags chosen at construction are stored and
	/// reused by every later Add and CreateVirtual call, so later nodes and links are built the
	/// same way.
	/// </summary>
	class ItemGraph : SF
	{
		/// <summary>
		/// Starts with empty node and link collections and builds nothing; the factory receives
		/// diagram.Items, or null without a diagram.
		/// </summary>
		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram)
		{
			this.diagram = diagram;
			directed = true;
			nodes = new RF();
			links = new WF();
			graphFactory = CreateFactory(diagram != null ? diagram.Items : null);
		}

		/// <summary>
		/// No diagram is stored, so DocRect returns Rect.Empty.
		/// </summary>
		public ItemGraph(bool directed)
		{
			this.directed = directed;
			nodes = new RF();
			links = new WF();
			graphFactory = CreateFactory(null);
		}

		/// <summary>
		/// The shorter constructors fill the missing options with fixed defaults: reflexive links
		/// ignored, containers as single nodes, repeats kept and finalizeFlag false. directed is
		/// the inverse of ignoreLinkDirection.
		/// </summary>
		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups)
		{
			this.diagram = diagram;
			directed = true;
			Build(items, keepGroups, false, true, true, false, false);
		}

		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
		{
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, true, true, false, false);
		}

		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
		{
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, true, false, false);
		}

		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes)
		{
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, false, false);
		}

		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, false);
		}

		public ItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool finalizeFlag)
		{
			this.diagram = diagram;
			directed = !ignoreLinkDirection;
			Build(items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, finalizeFlag);
		}

		/// <summary>
		/// The factory must exist and the flags must be stored before any item is handed over. The
		/// values returned by NE and EE are not kept; nodes and links are read back from the
		/// factory only after KE. In the base class GetLinks returns null, so only node items are
		/// passed in, and any links come from the factory itself.
		/// </summary>
		private void Build(System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool finalizeFlag)
		{
			graphFactory = CreateFactory(items);
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
			this.finalizeFlag = finalizeFlag;
			foreach (object item in GetNodes())
			{
				TF node = graphFactory.NE(item, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			}
			System.Collections.IEnumerable extraLinks = GetLinks();
			if (extraLinks != null)
			{
				foreach (object item in extraLinks)
				{
					HF link = graphFactory.EE(item, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
				}
			}
			// KE runs once after all items are handed over, and only then are the factory's Nodes
			// and Links adopted.
			graphFactory.KE(finalizeFlag);
			nodes = graphFactory.Nodes;
			links = graphFactory.Links;
		}

		protected virtual System.Collections.IEnumerable GetNodes()
		{
			return diagram.Nodes;
		}

		protected virtual System.Collections.IEnumerable GetLinks()
		{
			return null;
		}

		/// <summary>
		/// Adds one diagram node after construction, reruns KE and re-reads both collections, so
		/// this graph sees whatever KE produced. The result is null if the factory's node is not a
		/// YOE.
		/// </summary>
		public YOE Add(IxvoTran.Diagramming.Wpf.DiagramNode node)
		{
			YOE layoutNode = graphFactory.NE(node, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks) as YOE;
			graphFactory.KE(finalizeFlag);
			nodes = graphFactory.Nodes;
			links = graphFactory.Links;
			return layoutNode;
		}

		/// <summary>
		/// Same as the node overload, but the created link is not returned.
		/// </summary>
		public void Add(IxvoTran.Diagramming.Wpf.DiagramLink link)
		{
			HF layoutLink = graphFactory.EE(link, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			graphFactory.KE(finalizeFlag);
			nodes = graphFactory.Nodes;
			links = graphFactory.Links;
		}

		/// <summary>
		/// Wraps a placeholder item from CreateNode, marks it virtual and appends it to nodes. KE
		/// always runs with false here, whatever finalizeFlag the graph was built with.
		/// </summary>
		public TF CreateVirtualNode(Rect bounds)
		{
			object item = CreateNode(bounds);
			TF node = graphFactory.NE(item, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			graphFactory.KE(false);
			node.IsVirtual = true;
			nodes.Add(node);
			return node;
		}

		/// <summary>
		/// The placeholder is a transparent ShapeNode from the diagram's factory. It is registered
		/// in Factory.Items under itself whenever that collection exists.
		/// </summary>
		protected virtual object CreateNode(Rect bounds)
		{
			IxvoTran.Diagramming.Wpf.ShapeNode shapeNode = diagram.Factory.CreateShapeNode(bounds);
			shapeNode.Transparent = true;
			if (graphFactory.Items != null)
			{
				graphFactory.Items.Add(shapeNode, shapeNode);
			}
			return shapeNode;
		}

		public void RemoveVirtualNode(TF node)
		{
			RemoveNode(node);
		}

		/// <summary>
		/// The node must be a ZOE, or the cast yields null and reading Owner throws. Its
		/// DiagramNode is removed from the diagram only if the diagram still contains it.
		/// </summary>
		protected virtual void RemoveNode(TF node)
		{
			IxvoTran.Diagramming.Wpf.DiagramNode owner = (node as ZOE).Owner as IxvoTran.Diagramming.Wpf.DiagramNode;
			if (owner != null)
			{
				if (diagram.Nodes.Contains(owner))
				{
					bool removedFromDiagram = diagram.Nodes.Remove(owner);
				}
			}
			bool removed = nodes.Remove(node);
		}

		/// <summary>
		/// Link counterpart of CreateVirtualNode: it wraps the item from CreateLink, runs
		/// KE(false), marks the link virtual and appends it to links.
		/// </summary>
		public virtual HF CreateVirtualLink(TF origin, TF destination)
		{
			object item = CreateLink(origin, destination);
			HF link = graphFactory.EE(item, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks);
			graphFactory.KE(false);
			link.IsVirtual = true;
			links.Add(link);
			return link;
		}

		/// <summary>
		/// Both ends must be YOE nodes, since their Node values become the new DiagramLink's ends.
		/// The link's stroke and brush are transparent.
		/// </summary>
		protected virtual object CreateLink(TF origin, TF destination)
		{
			IxvoTran.Diagramming.Wpf.DiagramLink diagramLink = diagram.Factory.CreateDiagramLink((origin as YOE).Node, (destination as YOE).Node);
			diagramLink.Stroke = diagramLink.Brush = System.Windows.Media.Brushes.Transparent;
			if (graphFactory.Items != null)
			{
				graphFactory.Items.Add(diagramLink, diagramLink);
			}
			return diagramLink;
		}

		public virtual void RemoveVirtualLink(HF link)
		{
			RemoveLink(link);
		}

		/// <summary>
		/// Like RemoveNode: the owning DiagramLink leaves the diagram if present, then the layout
		/// link leaves links.
		/// </summary>
		protected virtual void RemoveLink(HF link)
		{
			IxvoTran.Diagramming.Wpf.DiagramLink owner = (link as EXE).Owner as IxvoTran.Diagramming.Wpf.DiagramLink;
			if (owner != null)
			{
				if (diagram.Links.Contains(owner))
				{
					bool removedFromDiagram = diagram.Links.Remove(owner);
				}
			}
			links.Remove(link);
		}

		public void Sync()
		{
			Sync(false);
		}

		/// <summary>
		/// Writes the layout back. Each node's RKE gets option and Offset, then each link's RKE
		/// gets Offset. Every entry in links must be an EXE, or the as-cast yields null and the
		/// call throws.
		/// </summary>
		public void Sync(bool option)
		{
			nodes.ForEach((TF node) => (node as ZOE).RKE(option, Offset.X, Offset.Y));
			using (System.Collections.Generic.List<HF>.Enumerator enumerator = links.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					(enumerator.Current as EXE).RKE(Offset.X, Offset.Y);
				}
			}
		}

		/// <summary>
		/// This overload visits only nodes, giving each one the animation options and the shared
		/// animations list.
		/// </summary>
		public void Sync(bool option, common::IxvoTran.Animations.AnimationOptions animationOptions, System.Collections.Generic.List<common::IxvoTran.Animations.Animation> animations)
		{
			nodes.ForEach((TF node) => (node as ZOE).RKE(option, Offset.X, Offset.Y, animationOptions, animations));
		}

		public virtual RF Nodes
		{
			get
			{
				return nodes;
			}
		}

		public virtual WF Links
		{
			get
			{
				return links;
			}
		}

		public virtual System.Collections.Generic.List<HF> IgnoredLinks
		{
			get
			{
				return graphFactory.IgnoredLinks;
			}
		}

		public virtual System.Collections.Generic.Dictionary<HF, System.Collections.Generic.List<HF>> IgnoredLinksMap
		{
			get
			{
				return graphFactory.IgnoredLinksMap;
			}
		}

		public virtual Rect DocRect
		{
			get
			{
				if (diagram == null)
				{
					return Rect.Empty;
				}
				return diagram.Bounds;
			}
		}

		public virtual bool Directed
		{
			get
			{
				return directed;
			}
		}

		/// <summary>
		/// Returns the first node, in nodes order, that has no in-links. The result is null when
		/// every node has one, as in a cycle.
		/// </summary>
		public TF Root
		{
			get
			{
				foreach (TF node in nodes)
				{
					if (node.InLinks.Count != 0)
					{
						continue;
					}
					return node;
				}
				return null;
			}
		}

		/// <summary>
		/// Seeds a zero-size rect at (0,0) and unions in each node's Bounds. With includeLinks,
		/// only modified links that have a DiagramLink add their points, each as a zero-size rect.
		/// Every link must be an ItemGraphLink, or the foreach cast throws.
		/// </summary>
		public virtual Rect GetBounds(bool includeLinks)
		{
			Rect rect = new Rect(0, 0, 0, 0);
			foreach (YOE node in nodes)
			{
				rect = IxvoTran.Diagramming.Wpf.InternalUtils.UnionNonEmptyRects(rect, node.Bounds);
			}
			if (includeLinks)
			{
				foreach (ItemGraphLink layoutLink in links)
				{
					if (layoutLink.Link == null)
					{
						continue;
					}
					if (layoutLink.IsModified)
					{
						foreach (Point point in layoutLink.Points)
						{
							rect = IxvoTran.Diagramming.Wpf.InternalUtils.UnionRects(rect, new Rect(point, new Size(0, 0)));
						}
					}
				}
			}
			return rect;
		}

		/// <summary>
		/// Offset added to every coordinate that Sync writes back; it defaults to (0,0).
		/// </summary>
		internal Point Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		private Point offset;

		private GOE graphFactory;

		private bool keepGroups;

		private bool ignoreLinkDirection;

		private bool ignoreReflexiveLinks;

		private bool containersAsSingleNodes;

		private bool ignoreRepeatingLinks;

		private bool finalizeFlag;

		private IxvoTran.Diagramming.Wpf.Diagram diagram;

		private RF nodes;

		private WF links;

		private bool directed;

		/// <summary>
		/// Called from the base constructors before any subclass constructor body runs, so
		/// overrides must not rely on subclass fields.
		/// </summary>
		protected virtual GOE CreateFactory(System.Collections.IEnumerable items)
		{
			return new UOE(items);
		}

		protected IxvoTran.Diagramming.Wpf.Diagram Diagram
		{
			get
			{
				return diagram;
			}
		}

		protected GOE Factory
		{
			get
			{
				return graphFactory;
			}
		}

		protected bool KeepGroups
		{
			get
			{
				return keepGroups;
			}
		}

		protected bool IgnoreLinkDirection
		{
			get
			{
				return ignoreLinkDirection;
			}
		}

		protected bool IgnoreReflexiveLinks
		{
			get
			{
				return ignoreReflexiveLinks;
			}
		}

		protected bool ContainersAsSingleNodes
		{
			get
			{
				return containersAsSingleNodes;
			}
		}

		protected bool IgnoreRepeatingLinks
		{
			get
			{
				return ignoreRepeatingLinks;
			}
		}
	}

	/// <summary>
	/// Swaps the in- and out-link lists, so code walking OutLinks follows edges backwards.
	/// </summary>
	class ReversedItemGraphNode : YOE
	{
		public ReversedItemGraphNode()
		{
		}

		public override WF OutLinks
		{
			get
			{
				return base.InLinks;
			}
		}

		public override WF InLinks
		{
			get
			{
				return base.OutLinks;
			}
		}
	}

	class ReversedVirtualItemGraphNode : NXE
	{
		public ReversedVirtualItemGraphNode()
		{
		}

		public override WF OutLinks
		{
			get
			{
				return base.InLinks;
			}
		}

		public override WF InLinks
		{
			get
			{
				return base.OutLinks;
			}
		}
	}

	/// <summary>
	/// Swaps the ends and their anchor flags, so an origin anchor on the DiagramLink reports as a
	/// destination anchor.
	/// </summary>
	class ReversedItemGraphLink : ItemGraphLink
	{
		public ReversedItemGraphLink()
		{
		}

		public override TF Origin
		{
			get
			{
				return base.Destination;
			}
		}

		public override TF Destination
		{
			get
			{
				return base.Origin;
			}
		}

		public override bool OriginAnchored
		{
			get
			{
				return Link.DestinationAnchor != -1;
			}
		}

		public override bool DestinationAnchored
		{
			get
			{
				return Link.OriginAnchor != -1;
			}
		}
	}

	class ReversedVirtualItemGraphLink : VirtualItemGraphLink
	{
		public ReversedVirtualItemGraphLink()
		{
		}

		public override TF Origin
		{
			get
			{
				return base.Destination;
			}
		}

		public override TF Destination
		{
			get
			{
				return base.Origin;
			}
		}
	}

	/// <summary>
	/// Same construction as ItemGraph; only the factory returned by CreateFactory differs.
	/// </summary>
	class ReversedItemGraph : ItemGraph
	{
		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram) : base(diagram)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public ReversedItemGraph(IxvoTran.Diagramming.Wpf.Diagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool finalizeFlag) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, finalizeFlag)
		{
		}

		protected override GOE CreateFactory(System.Collections.IEnumerable items)
		{
			return new JOE(items);
		}
	}

	/// <summary>
	/// ItemGraph over a VirtualizingDiagram. Build reads nodes from VirtualNodes and links from
	/// VirtualLinks, and placeholder nodes and links become PJ and BJ items in those lists instead
	/// of diagram items.
	/// </summary>
	class VirtualItemGraph : ItemGraph
	{
		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram) : base(diagram)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public VirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool finalizeFlag) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, finalizeFlag)
		{
		}

		protected override GOE CreateFactory(System.Collections.IEnumerable items)
		{
			return new WOE(items);
		}

		/// <summary>
		/// Falls back to the base node source when Diagram is not a VirtualizingDiagram.
		/// </summary>
		protected override System.Collections.IEnumerable GetNodes()
		{
			IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram = Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram;
			if (diagram == null)
			{
				return base.GetNodes();
			}
			return diagram.VirtualNodes;
		}

		protected override System.Collections.IEnumerable GetLinks()
		{
			IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram = Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram;
			if (diagram == null)
			{
				return base.GetLinks();
			}
			return diagram.VirtualLinks;
		}

		/// <summary>
		/// Seeds Rect.Empty instead of (0,0,0,0), and unions each node's and each link's GKE, with
		/// no IsModified filter.
		/// </summary>
		public override Rect GetBounds(bool includeLinks)
		{
			Rect rect = Rect.Empty;
			foreach (ZOE node in Nodes)
			{
				rect = IxvoTran.Diagramming.Wpf.InternalUtils.UnionNonEmptyRects(rect, node.GKE());
			}
			if (includeLinks)
			{
				foreach (EXE link in Links)
				{
					rect = IxvoTran.Diagramming.Wpf.InternalUtils.UnionNonEmptyRects(rect, link.GKE());
				}
			}
			return rect;
		}

		/// <summary>
		/// The new PJ is registered in Factory.Items when that exists, and is always added to
		/// VirtualNodes.
		/// </summary>
		protected override object CreateNode(Rect bounds)
		{
			PJ virtualNode = new PJ()
			{
				Bounds = bounds
			};
			if (Factory.Items != null)
			{
				Factory.Items.Add(virtualNode, virtualNode);
			}
			(Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram).VirtualNodes.Add(virtualNode);
			return virtualNode;
		}

		/// <summary>
		/// Removes only the node's PJ owner from VirtualNodes; the node must be an NXE.
		/// </summary>
		protected override void RemoveNode(TF node)
		{
			(Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram).VirtualNodes.Remove((node as NXE).Owner as PJ);
		}

		/// <summary>
		/// Both ends must be NXE nodes whose owners are PJ items; the new BJ is added to
		/// VirtualLinks and, when present, to Factory.Items.
		/// </summary>
		protected override object CreateLink(TF origin, TF destination)
		{
			BJ virtualLink = new BJ()
			{
				Origin = (origin as NXE).Owner as PJ,
				Destination = (destination as NXE).Owner as PJ
			};
			if (Factory.Items != null)
			{
				Factory.Items.Add(virtualLink, virtualLink);
			}
			(Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram).VirtualLinks.Add(virtualLink);
			return virtualLink;
		}

		/// <summary>
		/// Removes only the link's BJ owner from VirtualLinks; the link must be a
		/// VirtualItemGraphLink.
		/// </summary>
		protected override void RemoveLink(HF link)
		{
			(Diagram as IxvoTran.Diagramming.Wpf.VirtualizingDiagram).VirtualLinks.Remove((link as VirtualItemGraphLink).Owner as BJ);
		}
	}

	/// <summary>
	/// Same as VirtualItemGraph except for the factory returned by CreateFactory.
	/// </summary>
	class ReversedVirtualItemGraph : VirtualItemGraph
	{
		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram) : base(diagram)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups) : base(diagram, items, keepGroups)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection) : base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public ReversedVirtualItemGraph(IxvoTran.Diagramming.Wpf.VirtualizingDiagram diagram, System.Collections.IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, bool finalizeFlag) : base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, finalizeFlag)
		{
		}

		protected override GOE CreateFactory(System.Collections.IEnumerable items)
		{
			return new AOE(items);
		}
	}
}
