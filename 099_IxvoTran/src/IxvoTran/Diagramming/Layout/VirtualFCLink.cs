using System.Collections.Generic;
using Windows.Foundation;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	using LayoutDictionary = Dictionary<object, object>;

	/// <summary>
	/// Represents the link end points for the force-driven layout algorithms.
	/// </summary>
	internal class VirtualFCLink : AbstractFCLink
	{
		public VirtualFCLink()
		{
			// Virtual links have no base item to keep traits or properties, so they keep their
			// own. The weight is always 1.
			this.layoutTraits = new LayoutDictionary();
			this.properties = new LayoutDictionary();
			this.weight = 1;
		}

		private VirtualLink link;
		private bool keepSourceShapes, keepTargetShape, keepOneWayLinkDirection, keepTwoWayLinkDirection, considerNeighbours;
		private VirtualFCNode source, destination;
		private LayoutDictionary layoutTraits;
		private LayoutDictionary properties;
		private double weight;

		#region AbstractFCLink Implementation

		public void Init(
			VirtualLink link,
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
		}

		/// <summary>
		/// Creates an AbstractFCLink structure from this instance.
		/// </summary>		
		/// <param name="factory">Node factory used to create the <see cref="FCNode"/> link ends.</param>
		public override void CreateNewLink(IFactory factory)
		{
			source = factory.CreateNode(link.Source, keepSourceShapes,
				keepTargetShape, keepOneWayLinkDirection, keepTwoWayLinkDirection, considerNeighbours) as VirtualFCNode;
			destination = factory.CreateNode(link.Target, keepSourceShapes,
				keepTargetShape, keepOneWayLinkDirection, keepTwoWayLinkDirection, considerNeighbours) as VirtualFCNode;

			bool exists = false;
			ILink existingLink = null;
			if (considerNeighbours)
			{
				// Merging works the same way as in FCLink: same-direction duplicates are merged,
				// and reverse ones only when keepTargetShape is set.
				foreach (VirtualFCLink lnk in source.OutDegreeLinks)
				{
					if (lnk != this && lnk.Destination == destination)
					{
						exists = true;
						existingLink = lnk;
						break;
					}
				}

				if (keepTargetShape)
				{
					foreach (VirtualFCLink lnk in source.InDegreeLinks)
					{
						if (lnk != this && lnk.Source == destination)
						{
							exists = true;
							existingLink = lnk;
							break;
						}
					}
				}
			}

			// With one-way direction kept, a self-loop is dropped like a duplicate. existingLink
			// stays null in that case, so no bend sharing is recorded.
			if (this.keepOneWayLinkDirection && this.link.Source == this.link.Target)
				exists = true;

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
				source.AddLink(this);
				destination.AddDestinationLink(this);
			}
		}

		/// <summary>
		/// Stores the new positions of the link points.
		/// </summary>
		public override void UpdateBaseLink(List<Point> newPositions)
		{
			base.UpdateBaseLink(newPositions);
		}

		/// <summary>
		/// Assings the points in this struct to the base link instance.
		/// </summary>
		public override void ApplyLayout()
		{
		}

		/// <summary>
		/// Assings the points in this instance to the actual link points to be used later in layout.
		/// </summary>
		public override void StorePoints()
		{
		}

		/// <summary>
		/// Gets the actual "start" of this link.
		/// </summary>
		public override INode Source
		{
			get { return source; }
		}

		/// <summary>
		/// Gets the actual "end" of this link.
		/// </summary>
		public override INode Destination
		{
			get { return destination; }
		}

		/// <summary>
		/// Returns the end where 'node' is connected to.
		/// </summary>
		public override INode GetOtherNode(INode node)
		{
			if (node == source)
				return destination;
			else
				return source;
		}

		/// <summary>
		/// Retrives the points to be used in the layout from this instance.
		/// </summary>		
		public override List<Point> Points
		{
			get
			{
				// Built fresh on each read from the stored positions of the end nodes, so
				// assigning Points has no effect. A missing end is simply left out.
				List<Point> ret = new List<Point>();
				VirtualFCNode aux = source;
				if (aux != null)
					ret.Add(source.StoredPosition);

				if (destination != null)
					ret.Add(destination.StoredPosition);

				return ret;
			}
			set { }
		}

		/// <summary>
		/// Returns LayoutTraits for the base link.
		/// </summary>
		public override IDictionary<object, object> LayoutTraits
		{
			get { return layoutTraits; }
		}

		/// <summary>
		/// Returns an IDictionary that is and should be used to associate properties to 
		/// this link. 
		/// </summary>
		public override IDictionary<object, object> Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Retrives the weight for the associated link.
		/// </summary>
		public override double Weight
		{
			get { return weight; }
		}

		/// <summary>
		/// Retrieves the base link.
		/// </summary>
		public override object BaseLink
		{
			get { return link; }
		}

		public override bool IsNodePair
		{
			get { return false; }
		}

		#endregion

		public override RouteDescriptor GetRouteDescriptor()
		{
			return null;
		}

		public override void UpdateRouting(List<PointI> planarEmbedding, RouteDescriptor embeddingDescr, List<Point> destPoints)
		{
		}

		#region IGraphLink Members

		public override bool IsPathlike
		{
			get { return false; }
		}

		public override bool IntersectsWithRect(Rect rect)
		{
			Rect box = GetBounds();

			// Rect.Intersect turns the box into Empty when there is no overlap, so IsEmpty gives
			// the result.
			box.Intersect(rect);
			return !box.IsEmpty;
		}

		public override Rect GetBounds()
		{
			// The box is the union of the original rectangles of the end nodes. It stays Empty
			// when neither end is set.
			Rect box = Rect.Empty;
			VirtualFCNode aux = source;
			if (aux != null)
			{
				box = source.OriginalRect;
				if (destination != null)
					box.Union(destination.OriginalRect);
			}
			else if (destination != null)
				box = destination.OriginalRect;

			return box;
		}
		#endregion
	}
}
