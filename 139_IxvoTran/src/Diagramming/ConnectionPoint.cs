using System;
using System.Windows;

using Point = System.Windows.Point;
using Size  = System.Windows.Size;
using Rect  = System.Windows.Rect;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an endpoint of a diagram link.
	/// </summary>
	public class ConnectionPoint
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionPoint"/> class.
		/// </summary>
		/// <param name="node">The node to which this connection point belongs.</param>
		/// <param name="link">The link to whose end point this connection point corresponds.</param>
		/// <param name="incoming">True if the connection point corresponds to the end of the link.</param>
		public ConnectionPoint(DiagramNode node, DiagramLink link, bool incoming)
		{
			this.node = node;
			this.link = link;
			this.incoming = incoming;
			// Every connection point starts with its own anchor details, so the getters never see
			// null.
			AnchorPointDetails = new AnchorPointDetails();
		}

		// protected/internal methods
		internal virtual ConnectionPoint Clone(DiagramLink newLink, DiagramNode newNode)
		{
			// Creates the copy through the new node so subclasses produce the matching point type.
			// Only the relative position is carried over.
			ConnectionPoint clone =
				newNode.CreateConnectionPoint(newLink, new Point(), incoming);
			clone.RelativePosition = RelativePosition;
			return clone;
		}

		internal virtual ConnectionPoint Clone()
		{
			// Uses the same node, link and direction, with a deep copy of the anchor details so
			// the two points do not share state.
			ConnectionPoint clone =
				node.CreateConnectionPoint(link, new Point(), incoming);
			clone.AnchorPointDetails = AnchorPointDetails.Clone();
			return clone;
		}

		/// <summary>
		/// The method adds this connection point to the list of link
		/// connection points owned by this node. The list depends on
		/// whether the connection point represents link start or end.
		/// </summary>
		public virtual void AddLinkToNode()
		{
			// Incoming means the link ends at this node, so it goes to the node's incoming list.
			if (incoming) node.AddIncomingLink(link);
			else node.AddOutgoingLink(link);
		}

		/// <summary>
		/// Removes this connection point from the list of
		/// link-node connections of its parent node.
		/// </summary>
		public virtual void RemoveLinkFromNode()
		{
			if (incoming) node.RemoveIncomingLink(link);
			else node.RemoveOutgoingLink(link);
		}

		/// <summary>
		/// Saves the legacy end point of the corresponding link
		/// endpoint relative to its parent node boundaries.
		/// </summary>	
		public virtual void SaveEndRelative()
		{
			// The stored position is computed in unrotated node space. The point is rotated back
			// by the node angle first, so it survives later rotations.
			Point pt = Incoming ? Link.EndPoint : Link.StartPoint;
			double angle = node.RotationAngle;
			if (angle != 0)
			{
				Point center = Utilities.GetCenter(node.Bounds);
				pt = Utilities.RotatePoint(pt, center, -angle);
			}

			// Stored as a percentage of the bounds. For example, a point at x 150 in bounds from
			// 100 to 300 gives 25 percent.
			RelativePosition = Utilities.GetRectPtPercent(pt, node.Bounds);
		}

		/// <summary>
		/// Returns this point's location on the diagram surface.
		/// </summary>
		/// <returns>A point in diagram coordinates.</returns>
		internal Point GetLocation()
		{
			return GetEndPoint();
		}

		/// <summary>
		/// Returns the diagram coordinates of the point, in relation
		/// to which the link should be terminated.
		/// </summary>
		/// <returns>
		/// Returns a Point object that contains the location of the
		/// endpoint relative to the top-left corner of the
		/// <see cref="Diagram"> diagram</see>.
		/// </returns>
		/// <remarks>
		/// The end point can be located at one of the following places:
		/// <list type="bullet">
		/// <item>The center of the parent node, possibly inheriting
		/// the node's border style.</item>
		/// <item>Anywhere within the bounds of the parent node.</item>
		/// <item>At one of the nodes relative
		/// <see cref="AnchorPattern">anchor points</see>.</item>
		/// </list>
		/// </remarks>
		public virtual Point GetEndPoint()
		{
			// An explicit anchor point takes precedence over the free relative location.
			Point pt = (AnchorPointDetails.AnchorPoint == null) ? AnchorPointDetails.RelativeLocation
				: AnchorPointDetails.AnchorPoint.Location;
			// Percent to diagram coordinates, then rotated forward. This is the inverse of
			// SaveEndRelative.
			pt = Utilities.RectPtFromPercent(pt, node.Bounds);
			double angle = node.RotationAngle;
			if (angle != 0)
			{
				Point center = Utilities.GetCenter(node.Bounds);
				pt = Utilities.RotatePoint(pt, center, angle);
			}

			return pt;
		}

		/// <summary>
		/// Calculates the intersection of the node border and a straight
		/// line definded by two points.
		/// </summary>
		/// <param name="pt1">The first point that defines the line.</param>
		/// <param name="pt2">The second point that defines the line.</param>
		/// <returns>
		/// A point that represents the intersection between the node
		/// border and the straight line.
		/// </returns>
		public virtual Point GetIntersection(Point pt1, Point pt2)
		{
			return Node.GetIntersection(pt1, pt2);
		}

		/// <summary>
		/// Returns one of the centers of node borders, nearest to a
		/// given point.
		/// </summary>
		/// <param name="point">The point of reference.</param>
		/// <returns>A point nearest to the given one.</returns>
		internal virtual Point NearestBorderCenter(Point point)
		{
			return Utilities.NearestPoint(point, Node.GetBorderCenters());
		}

		/// <summary>
		/// Returns the diagram coordinates of an anchor point, to which
		/// the link should be attached.
		/// </summary>
		/// <param name="anchorIdx">The index of the anchor in the parent node's anchor pattern.</param>
		/// <param name="point">An output variable that receives the anchor location.</param>
		/// <returns>
		/// True if the given anchor exists; otherwise false.
		/// </returns>
		public virtual bool GetAnchorPos(int anchorIdx, ref Point point)
		{
			AnchorPattern ptrn = Node.AnchorPattern;
			// An index that is out of range, or a missing pattern, leaves the point unchanged and
			// returns false.
			if (ptrn != null && 0 <= anchorIdx && anchorIdx < ptrn.Points.Count)
			{
				AnchorPoint ap = ptrn.Points[anchorIdx];
				Rect rc = Utilities.ToRect(Node.Size);
				// The anchor is resolved in item-local space, using a rect at the origin with the
				// node size, and then transformed to diagram coordinates.
				point = ap.GetPosition(rc);
				point = Node.TransformItemToDiagram(point);
				return true;
			}
			return false;
		}
		
		// private members
		private DiagramLink link;
		private DiagramNode node;
		private bool incoming;

		/// <summary>
		/// Gets the node, to which this connection point
		/// corresponds to.
		/// </summary>
		internal protected virtual DiagramNode Node { get { return node; } }
		
		/// <summary>
		/// Gets the corresponding link of this point.
		/// </summary>
		internal protected DiagramLink Link { get { return link; } }
		
		/// <summary>
		/// Gets whether this connection point represents a link destination point.
		/// </summary>
		protected bool Incoming { get { return incoming; } }

		/// <summary>
		/// Gets or sets the relative position of this connection point in percentLocation.
		/// </summary>
		public Point RelativePosition
		{
			get { return AnchorPointDetails.RelativeLocation; }
			set { AnchorPointDetails.RelativeLocation = value; }
		}

		/// <summary>
		/// Gets or sets the index of the anchor point corresponding to this connection point.
		/// </summary>
		public int AnchorPointIndex
		{
			get { return AnchorPointDetails.Index; }
			set
			{
				// Setting the current index again does nothing, which avoids an extra link update.
				if (value != AnchorPointDetails.Index)
				{
					Point pt = new Point();
					if (GetAnchorPos(value, ref pt))
					{
						AnchorPointDetails.SetAnchor(Node.AnchorPattern, value);
						AnchorPointDetails.SetDiagramLocation(node, pt);
					}
					else
					{
						// An index that does not exist is recorded as -1, meaning no anchor,
						// instead of being rejected.
						AnchorPointDetails.Index = -1;
					}
					// The link geometry is refreshed whether the anchor was found or cleared.
					link.UpdatePosFromOrgAndDest();
				}
			}
		}

		/// <summary>
		/// Gets the center location of the corresponding node.
		/// </summary>
		/// <returns>A point in diagram coordinates.</returns>
		/// <remarks>
		/// This method can be overriden to provide smarter handling of node centers.
		/// Note that the value returned must be the correct center of the node, as
		/// it is normally used by all methods that rely on node centers.
		/// </remarks>
		public virtual Point GetInitialPoint()
		{
			return node.GetCenter();
		}

		/// <summary>
		/// Gets the node bounds.
		/// </summary>
		/// <param name="rotated">Indicate whether the node bounds should be rotated.</param>
		/// <returns>
		/// A Rect that represents the rectangle of the node.
		/// </returns>
		/// <remarks>
		/// If node rotations are taken in consideration (arg value True) then
		/// during the method call the corresponding node located at node origin,
		/// the node is rotated on its center by a RotationAngle amount and the
		/// coordinates of the node bounds rectangle are returned.
		/// If node rotations are not taken in consideration (arg value False) then
		/// the Bounds rectangle of the node is returned directly.
		/// </remarks>
		public virtual Rect GetNodeRect(bool rotated)
		{
			return node.Bounds;
		}

		/// <summary>
		/// Determines whether the node bounds of this connection point intersect
		/// the node bounds of another connection point.
		/// </summary>
		/// <param name="connectionPoint">The connection point of the other link.</param>
		/// <returns>True if the node rectangles intersect; otherwise false.</returns>
		public bool NodesIntersect(ConnectionPoint connectionPoint)
		{
			// Compares unrotated bounds on both sides.
			if (!Utilities.RectIntersects(GetNodeRect(false), connectionPoint.GetNodeRect(false)))
				return false;
			return true;
		}

		internal virtual Point GetAnchoredPoint(AnchorPosition anchor, bool useRotation)
		{
			return node.TransformItemToDiagram(
				Node.GetAnchor(anchor, useRotation));
		}

		internal AnchorPointDetails AnchorPointDetails { get; set; }

		/// <summary>
		/// Gets the Table row index of the anchor point corresponding to this connection point.
		/// </summary>
		public virtual int Row { get { return -1; } internal set { } }

		/// <summary>
		/// Determines whether a move operation triggers link changes.
		/// </summary>
		/// <param name="item">The item being moved.</param>
		/// <param name="point">The new intended location of the item.</param>
		/// <param name="isDiagramCoordinate">Indicates whether the new intended location
		///     of the item is in diagram a coordinate.</param>
		/// <returns>True if the link changes; otherwise false.</returns>
		public virtual bool LinkChanges(DiagramItem item, Point point, bool isDiagramCoordinate)
		{
			// Moving the node this point belongs to does not count as a change to the link.
			return node != item;
		}

		public virtual void UpdateRow(int rowIndex)
		{

		}

		protected internal virtual AnchorPointDetails GetNearestAnchorPoint(Point point)
		{
			// With no anchor pattern there is nothing to snap to, and the caller falls back to the
			// border.
			if (node.AnchorPattern == null)
				return null;

			AnchorPointDetails details = node.GetNearestAnchor(point, node.AnchorPattern, true, link, incoming);
			// An index of -1 means no suitable anchor was found, so null triggers the border
			// fallback.
			if (details.Index == -1)
				return null;
			else
				return details;
		}

		protected internal virtual AnchorPointDetails GetNearestBorderPoint(Point point)
		{
			return new AnchorPointDetails
			{
				DiagramLocation = node.GetNearestBorderPoint(point),
			};
		}

		internal void ChooseBestAnchorPoint(Point point)
		{
			// Prefers the nearest anchor point and falls back to the nearest point on the node
			// border.
			AnchorPointDetails = GetNearestAnchorPoint(point) ?? GetNearestBorderPoint(point);
		}

	}
}
