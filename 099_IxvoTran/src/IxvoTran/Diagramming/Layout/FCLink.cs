using System;
using System.Collections.Generic;
using Windows.Foundation;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents the link end points for the force-driven layout algorithms.
	/// </summary>
	internal class FCLink : AbstractFCLink
	{
		public FCLink()
		{
		}

		/// <summary>
		/// Shared by all instances. When set, ApplyLayout leaves the anchoring of non-hierarchical
		/// links as it is instead of setting both ends to Anchoring.Ignore.
		/// </summary>
		internal static bool KeepAnchoring;
		private DiagramLink link;
		/// <summary>
		/// A value of -1 marks a link built from a whole diagram link. Any other value marks a
		/// segment that ends at that control point of the base link.
		/// </summary>
		private int controlPointIndex = -1;
		private double weight;
		private bool keepSourceShapes, keepTargetShape, keepOneWayLinkDirection, keepTwoWayLinkDirection, considerNeighbours;
		private FCNode source, destination;

		private List<Point> points;

		#region AbstractFCLink Implementation

		/// <summary>
		/// Initializes the struture given a base diagram link.
		/// </summary>
		/// <param name="link">Link, whose end points will be stored.</param>
		/// <param name="keepSourceShapes">Determines whether end points will be forced to be located
		/// above the source shapes border.</param>
		/// <param name="keepTargetShape">Determines whether end points will be forced to be located
		/// above the target shapes border.</param>
		/// <param name="keepOneWayLinkDirection">Determines whether the shortest path from one
		/// of the end points to another link's end point will be preserved when integrating into an AbstractFCGraph.</param>
		/// <param name="keepTwoWayLinkDirection">Determines whether the shortest path from one
		/// of the end points to another link's end point will be preserved when integrating into an AbstractFCGraph.</param>
		/// <param name="considerNeighbours">Allow creation of bidirection link instance.</param>		
		public void Init(
			DiagramLink link,
			bool keepSourceShapes, bool keepTargetShape,
			bool keepOneWayLinkDirection, bool keepTwoWayLinkDirection, bool considerNeighbours,
			IFactory factory)
		{
			this.link = link;
			this.keepSourceShapes = keepSourceShapes;
			this.keepTargetShape = keepTargetShape;
			this.keepOneWayLinkDirection = keepOneWayLinkDirection;
			this.keepTwoWayLinkDirection = keepTwoWayLinkDirection;
			this.considerNeighbours = considerNeighbours;
			// Copies the current control points, so Points is set before the factory creates the
			// end nodes.
			StorePoints();
		}

		/// <summary>
		/// Initializes the structure.
		/// </summary>
		public void Init(DiagramLink baseLink, int controlPointIndex, double weight, FCNode source, FCNode destination)
		{
			this.link = baseLink;
			this.controlPointIndex = controlPointIndex;
			this.weight = weight;

			// A segment link starts with exactly two points, taken from the stored positions of
			// its end nodes at the time of the call.
			this.points = new List<Point>();
			this.points.Add(source.StoredPosition);
			this.points.Add(destination.StoredPosition);

			this.source = source;
			this.destination = destination;
			// The ends are attached here at once, unlike the other Init, which leaves that to
			// CreateNewLink.
			this.source.AddLink(this);
			this.destination.AddDestinationLink(this);
		}

		/// <summary>
		/// Creates an AbstractFCLink structure from this instance.
		/// </summary>		
		/// <param name="factory">Node factory used to create the <see cref="FCNode"/> link ends.</param>
		public override void CreateNewLink(IFactory factory)
		{
			this.source = factory.CreateNode(this.link.Origin, this.keepSourceShapes,
				this.keepTargetShape, this.keepOneWayLinkDirection, this.keepTwoWayLinkDirection, this.considerNeighbours) as FCNode;
			this.destination = factory.CreateNode(this.link.Destination, this.keepSourceShapes,
				this.keepTargetShape, this.keepOneWayLinkDirection, this.keepTwoWayLinkDirection, this.considerNeighbours) as FCNode;

			// When considerNeighbours is set, a second link between the same pair of nodes is
			// merged into the first one found. With keepTargetShape also set, a link in the
			// opposite direction is merged too.
			bool exists = false;
			ILink existingLink = null;
			if (this.considerNeighbours)
			{
				foreach (FCLink lnk in this.source.OutDegreeLinks)
				{
					if (lnk != this && lnk.Destination == this.destination)
					{
						exists = true;
						existingLink = lnk;
						break;
					}
				}

				if (this.keepTargetShape)
				{				
					foreach (FCLink lnk in this.source.InDegreeLinks)
					{
						if (lnk != this && lnk.Source == this.destination)
						{
							exists = true;
							existingLink = lnk;
							break;
						}
					}
				}
			}

			// A merged link is taken out of the factory's link list and detached from both ends in
			// every role. It is then kept in EmptyLinks, and under its surviving twin in
			// EdgeBendLinks, so it can share that link's bends.
			if (exists)
			{
				factory.Links.Remove(this);
				this.source.RemoveLink(this);
				this.source.RemoveDestinationLink(this);
				this.destination.RemoveLink(this);
				this.destination.RemoveDestinationLink(this);

				factory.EmptyLinks.Add(this);

				if (existingLink != null)
				{
					List<ILink> links = null;
					// Several merged links can map to one existing link, so the list is created
					// only on first use.
					if (factory.EdgeBendLinks.ContainsKey(existingLink))
						links = factory.EdgeBendLinks[existingLink];
					else
					{
						links = new List<ILink>();
						factory.EdgeBendLinks.Add(existingLink, links);
					}
					links.Add(this);
				}
			}
			else
			{
				// Only links that were not merged become out-links of the source node and in-links
				// of the destination node.
				this.source.AddLink(this);
				this.destination.AddDestinationLink(this);
			}
		}

		/// <summary>
		/// Stores the new positions of the link points.
		/// </summary>
		public override void UpdateBaseLink(List<Point> newPositions)
		{
			// Links with no base link, or ones excluded from layout, keep their points untouched.
			if (this.link == null)
				return;

			if (this.link.IgnoreLayout)
				return;

			points = new List<Point>(newPositions);

			base.UpdateBaseLink(newPositions);
		}

		/// <summary>
		/// Assings the points in this struct to the base diagram link instance.
		/// </summary>
		public override void ApplyLayout()
		{
			if (this.link == null)
				return;

			if (this.link.IgnoreLayout)
				return;

			// AutoRoute is saved and turned off while the points are written, and is set back to
			// that value afterwards.
			bool autoRoute = link.AutoRoute;
			link.AutoRoute = false;

			if (this.controlPointIndex != -1)
			{
				// A segment link moves only the first or last control point of its base link, and
				// only when its index is one of those ends. A middle index writes nothing.
				if (this.controlPointIndex == 0)
					this.link.ControlPoints[0] = this.points[0];

				if (this.controlPointIndex == this.link.ControlPoints.Count - 2)
					this.link.ControlPoints[this.link.ControlPoints.Count - 1] = this.points[this.points.Count - 1];
			}
			else
			{
				if (UseHierachy)
				{
					// Bezier links use 3 points per segment plus one shared start point. For
					// example, 7 points give (7-1)/3 = 2 segments, while a polyline with 7 points
					// has 6 segments.
					if (this.link.Shape == LinkShape.Bezier)
						this.link.SegmentCount = (short)((this.points.Count - 1) / 3);
					else
						this.link.SegmentCount = (short)(this.points.Count - 1);

					this.link.ControlPoints.Clear();
					this.link.ControlPoints.AddRange(this.points);
				}
				else
					if (!KeepAnchoring)
					this.link.SetBothAnchoringPoints(Anchoring.Ignore);
			}

			link.AutoRoute = autoRoute;

			this.link.UpdateLabel();

			this.link.UpdateFromPoints();

		}

		/// <summary>
		/// Assings the points in this instance to the actual link points to be used later in layout.
		/// </summary>
		public override void StorePoints()
		{
			// Copies the points, so changes made during layout do not touch the diagram link until
			// ApplyLayout runs.
			this.points = new List<Point>(link.ControlPoints);
		}

		/// <summary>
		/// Retrives the points to be used in the layout from this instance.
		/// </summary>		
		public override List<Point> Points
		{
			get { return this.points; }
			set { this.points = value; }
		}

		/// <summary>
		/// Gets the actual "start" of this link.
		/// </summary>
		public override INode Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// Gets the actual "end" of this link.
		/// </summary>
		public override INode Destination
		{
			get { return this.destination; }
		}

		/// <summary>
		/// Returns the end where 'node' is connected to.
		/// </summary>
		public override INode GetOtherNode(INode node)
		{
			if (node == this.Destination)
				return this.Source;
			else
				return this.Destination;
		}

		/// <summary>
		/// Returns LayoutTraits for the base diagram link.
		/// </summary>
		public override IDictionary<object, object> LayoutTraits
		{
			get { return this.link.LayoutTraits; }
		}

		/// <summary>
		/// Returns an IDictionary that is and should be used to associate properties to 
		/// this link. 
		/// </summary>
		public override IDictionary<object, object> Properties
		{
			get
			{
				// The property table is created on first access and stored on the diagram link, so
				// later calls return the same instance.
				Hashtable table = this.link.GetData(RuntimeDataKey.Properties) as Hashtable;
				if (table == null)
				{
					table = new Hashtable();
					this.link.SetData(RuntimeDataKey.Properties, table);
				}

				return table;
			}
		}

		/// <summary>
		/// Retrives the weight for the associated diagram link.
		/// </summary>
		public override double Weight
		{
			get
			{
				// Segment links report the weight passed to Init, not the weight of the base link.
				if (this.controlPointIndex != -1)
					return this.weight;

				return this.link.Weight;
			}
		}

		/// <summary>
		/// Retrieves the base diagram link.
		/// </summary>
		public DiagramLink Link
		{
			get { return this.link; }
		}

		/// <summary>
		/// Gets the base diagram link instance
		/// </summary>		
		public override Object BaseLink
		{
			get { return link; }
		}

		public override bool IsNodePair
		{
			get { return false; }
		}

		#endregion

		public override bool IsPathlike
		{
			get { return this.link.IgnoreLayout; }
		}

		public override RouteDescriptor GetRouteDescriptor()
		{
			if (this.link == null)
				return null;

			return ((Routable)this.link).GetRouteDescriptor();
		}

		public override void UpdateRouting(List<PointI> planarEmbedding, RouteDescriptor embeddingDescr, List<Point> destPoints)
		{
			if (this.link == null)
				return;

			((Routable)this.link).UpdateRouting(planarEmbedding, embeddingDescr, destPoints);
		}

		#region IGraphLink Implementation
		public override bool IntersectsWithRect(Rect rect)
		{						
			Rect bounds = GetBounds();
			// Cheap rejection test on the bounding box first. Then come the containment check and
			// the point tests, and the segment-against-edge tests run last.
			if (!Utilities.RectsIntersect(bounds, rect))
				return false;

			if (Utilities.RectContains(rect, bounds))
				return true;

			foreach (Point p in points)
				if (rect.Contains(p))
					return true;

			Point[] rpts = new Point[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom)};

			// Each segment of the polyline is tested against the four rectangle edges. Edge j runs
			// from corner j to corner (j+1) % 4, which closes the loop.
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point a = points[i];
				Point b = points[i + 1];

				for (int j = 0; j < 4; j++)
				{
					Point c = rpts[j];
					Point d = rpts[(j + 1) % 4];

					if (Utilities.Intersect(a, b, c, d))
						return true;
				}
			}

			return false;
		}

		public override Rect GetBounds()
		{
			double retx = 0;
			double rety = 0;
			double retwidth = 0;
			double retheight = 0;

			// Requires at least one point. The two ends seed the range and the loop covers only
			// the interior points.
			retx = Math.Min(points[0].X, points[points.Count - 1].X);
			double maxx = Math.Max(points[0].X, points[points.Count - 1].X);
			rety = Math.Min(points[0].Y, points[points.Count - 1].Y);
			double maxy = Math.Max(points[0].Y, points[points.Count - 1].Y);

			for (int i = 1; i < points.Count - 1; i++)
			{

				retx = Math.Min(retx, points[i].X);
				rety = Math.Min(rety, points[i].Y);

				maxx = Math.Max(maxx, points[i].X);
				maxy = Math.Max(maxy, points[i].Y);
			}

			retwidth = maxx - retx;
			retheight = maxy - rety;

			return new Rect(retx, rety, retwidth, retheight);
		}
		#endregion
	}
}
