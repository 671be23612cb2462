using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Diagramming;

/// <summary>
/// The layout graph link that stands for a diagram link (or for one segment of a split Bezier
/// link). The layout engines give it a route through SetPoints; Invalidate writes the route back
/// to the diagram link.
/// </summary>
/// <remarks>
/// Ported from 047's LinkLayoutItem2 / LayoutItemBase (the MAUI copy of the same adapter) onto
/// this platform's layout interfaces (ILayoutLink, ILinkOwner) and GDI+ types. DefaultItemSet
/// creates and attaches the links; DiagramGraph and ReversedLink use them.
/// </remarks>
internal class GraphLink : ILayoutLink, ILinkOwner
{
	/// <summary>
	/// Set while a router arranges links with anchored ends: links without a new route then keep
	/// their points instead of being placed between their nodes again.
	/// </summary>
	internal static bool ProcessingDuringAnchoredLayout;

	private DiagramLink link;
	private int endIndex = -1;
	private float fixedWeight;
	private bool keepGroups;
	private bool undirected;
	private bool ignoreSelfLoops;
	private bool keepContainers;
	private bool mergeLinks;
	private GraphNode origin;
	private GraphNode destination;
	private PointList points;
	private bool isModified;
	private int useCounter;
	private object mark;
	private bool isVirtual;

	public GraphLink()
	{
	}

	public void Initialize(DiagramLink link, bool keepGroups, bool undirected, bool ignoreSelfLoops,
		bool keepContainers, bool mergeLinks)
	{
		this.link = link;
		this.keepGroups = keepGroups;
		this.undirected = undirected;
		this.ignoreSelfLoops = ignoreSelfLoops;
		this.keepContainers = keepContainers;
		this.mergeLinks = mergeLinks;
		Refresh();
	}

	/// <summary>
	/// Makes a link for one segment of a split link, with a fixed weight and a straight route
	/// between its ends; endIndex picks the control point Invalidate updates.
	/// </summary>
	public void Attach(DiagramLink link, int endIndex, float weight, GraphNode origin, GraphNode destination)
	{
		this.link = link;
		this.endIndex = endIndex;
		this.origin = origin;
		this.destination = destination;
		fixedWeight = weight;
		points = new PointList();
		points.Add(origin.Center);
		points.Add(destination.Center);
		this.origin.AddOutgoingLink(this);
		this.destination.AddIncomingLink(this);
	}

	/// <summary>
	/// Resolves both ends through the item set. With merging on, a second link between the same
	/// nodes is kept out of the graph and listed under the first one in IgnoredLinksMap.
	/// </summary>
	public virtual void Attach(IDiagramBridge itemSet)
	{
		origin = itemSet.AddNode(link.Origin, keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks) as GraphNode;
		destination = itemSet.AddNode(link.Destination, keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks) as GraphNode;

		bool duplicate = false;
		ILayoutLink existing = null;
		// A node made while links are attached is attached later and has no link lists yet.
		if (mergeLinks && origin.OutLinks != null)
		{
			foreach (ILayoutLink other in origin.OutLinks)
			{
				if (other != this && other.Destination == destination)
				{
					duplicate = true;
					existing = other;
					break;
				}
			}

			// An undirected graph also counts a link in the other direction.
			if (undirected)
			{
				foreach (ILayoutLink other in origin.InLinks)
				{
					if (other != this && other.Origin == destination)
					{
						duplicate = true;
						existing = other;
						break;
					}
				}
			}
		}

		if (duplicate)
		{
			itemSet.Links.RemoveLink(this);
			origin.RemoveOutgoingLink(this);
			origin.RemoveIncomingLink(this);
			destination.RemoveOutgoingLink(this);
			destination.RemoveIncomingLink(this);
			itemSet.IgnoredLinks.Add(this);
			if (existing != null)
			{
				List<ILayoutLink> group;
				if (!itemSet.IgnoredLinksMap.TryGetValue(existing, out group))
				{
					group = new List<ILayoutLink>();
					itemSet.IgnoredLinksMap.Add(existing, group);
				}
				group.Add(this);
			}
		}
		else
		{
			origin.AddOutgoingLink(this);
			destination.AddIncomingLink(this);
		}
	}

	public void SetPoints(ArrayList route)
	{
		if (link == null || link.IgnoreLayout)
			return;

		points = new PointList(route);
		isModified = true;
	}

	/// <summary>
	/// Writes the route plus the offset back to the diagram link. A link without a new route is
	/// placed between its nodes again (unless ProcessingDuringAnchoredLayout is set).
	/// </summary>
	public void Invalidate(float dx, float dy)
	{
		if (link == null || link.IgnoreLayout)
			return;

		if (endIndex != -1)
		{
			if (endIndex == 0)
				link.ControlPoints[0] = new PointF(points[0].X + dx, points[0].Y + dy);
			if (endIndex == link.ControlPoints.Count - 1)
				link.ControlPoints[link.ControlPoints.Count - 1] =
					new PointF(points[points.Count - 1].X + dx, points[points.Count - 1].Y + dy);
		}
		else if (isModified)
		{
			PointCollection route = new PointCollection(0);
			foreach (PointF point in points)
				route.Add(new PointF(point.X + dx, point.Y + dy));
			link.SilentSetShape(link.Shape, route);
		}
		else if (!ProcessingDuringAnchoredLayout)
		{
			link.UpdatePosFromOrgAndDest();
		}

		link.UpdateFromPoints();
	}

	public void Invalidate()
	{
		Invalidate(0, 0);
	}

	public void Refresh()
	{
		points = new PointList(link.ControlPoints);
	}

	public ILayoutNode GetOtherEnd(ILayoutNode node)
	{
		return node == Destination ? Origin : Destination;
	}

	public RouteRequest GetRouter()
	{
		IRouteProvider provider = link as IRouteProvider;
		return provider != null ? provider.GetRouter() : null;
	}

	public void RouteLinkPoints(List<Point> path, RouteRequest request, PointList route)
	{
		IRouteProvider provider = link as IRouteProvider;
		if (provider != null)
			provider.RouteLinkPoints(path, request, route);
	}

	/// <summary>
	/// Tests the bounding boxes first, then whether a point lies in the rectangle, then whether a
	/// segment crosses one of its sides.
	/// </summary>
	public bool Intersects(RectangleF rect)
	{
		RectangleF linkBounds = GetBounds();
		if (!linkBounds.IntersectsWith(rect))
			return false;
		if (rect.Contains(linkBounds))
			return true;

		foreach (PointF point in points)
		{
			if (rect.Contains(point))
				return true;
		}

		PointF[] corners = new PointF[] {
			new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
			new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
		for (int segment = 0; segment < points.Count - 1; segment++)
		{
			for (int side = 0; side < 4; side++)
			{
				if (IxvoTran.Utilities.Intersect(points[segment], points[segment + 1],
					corners[side], corners[(side + 1) % 4]))
					return true;
			}
		}

		return false;
	}

	public RectangleF GetBounds()
	{
		PointF first = points[0];
		PointF last = points[points.Count - 1];
		float left = System.Math.Min(first.X, last.X);
		float right = System.Math.Max(first.X, last.X);
		float top = System.Math.Min(first.Y, last.Y);
		float bottom = System.Math.Max(first.Y, last.Y);
		for (int i = 1; i < points.Count - 1; i++)
		{
			left = System.Math.Min(left, points[i].X);
			top = System.Math.Min(top, points[i].Y);
			right = System.Math.Max(right, points[i].X);
			bottom = System.Math.Max(bottom, points[i].Y);
		}
		return new RectangleF(left, top, right - left, bottom - top);
	}

	public virtual ILayoutNode Origin
	{
		get { return origin; }
	}

	public virtual ILayoutNode Destination
	{
		get { return destination; }
	}

	public PointList Points
	{
		get { return points; }
		set { points = value; }
	}

	public bool IsModified
	{
		get { return isModified; }
		set { isModified = value; }
	}

	public int UseCounter
	{
		get { return useCounter; }
		set { useCounter = value; }
	}

	public object Mark
	{
		get { return mark; }
		set { mark = value; }
	}

	public bool IsVirtual
	{
		get { return isVirtual; }
		set { isVirtual = value; }
	}

	public IDictionary Traits
	{
		get { return link.LayoutTraits; }
	}

	public IDictionary RuntimeData
	{
		get { return link.RuntimeData; }
	}

	/// <summary>
	/// A segment of a split link has the weight given when it was made.
	/// </summary>
	public float Weight
	{
		get { return endIndex != -1 ? fixedWeight : link.Weight; }
	}

	public DiagramLink Link
	{
		get { return link; }
	}

	public object Owner
	{
		get { return link; }
	}
}
