using System;
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <devdoc>
	/// The ConnectionPoint class models a link's end point.
	/// You can use connection points to programmatically set the source
	/// and destination positions of a link.
	/// </devdoc>
	public class ConnectionPoint
	{
		public ConnectionPoint(DiagramNode node, DiagramLink link, bool incoming)
		{
			this.node = node;
			this.link = link;
			this.incoming = incoming;
            AnchorPointDetails = new AnchorPointDetails();
            
		}


		internal virtual ConnectionPoint Clone(DiagramLink newLink, DiagramNode newNode)
		{
			// The copy takes the connection point type of the new node; the placeholder point is
			// replaced by the copied relative position.
			ConnectionPoint cp = newNode.CreateConnectionPoint(newLink, new Point(), incoming);
			cp.RelativePosition = RelativePosition;
			return cp;
		}

        internal virtual ConnectionPoint Clone()
        {
            // Unlike the overload above, this copies the full anchor details, not only the
            // relative position.
            ConnectionPoint cp = node.CreateConnectionPoint(link, new Point(), incoming);
            cp.AnchorPointDetails = AnchorPointDetails.Clone();
            return cp;
        }


		/// <devdoc>
		/// Adds the link to the incoming or outgoing links of the node.
		/// </devdoc>
		public virtual void AddLinkToNode()
		{
			if (incoming)
				node.AddIncomingLink(link);
			else
				node.AddOutgoingLink(link);
		}


		public virtual void RemoveLinkFromNode()
		{
			if (incoming)
				node.RemoveIncomingLink(link);
			else
				node.RemoveOutgoingLink(link);
		}


		public virtual void SaveEndRelative()
		{
            // An incoming point sits at the link's end, an outgoing one at its start.
            Point ptEnd = incoming ? Link.EndPoint : Link.StartPoint;
            
            // unrotate, if necessary
            double angle = node.RotationAngle;
            // The end point is rotated back by the node's angle so the stored percentage is in the
            // node's unrotated frame; GetEndPoint applies the angle again.
            if (angle != 0)
            {
                Point center = Utilities.GetCenter(node.Bounds);
                ptEnd = Utilities.RotatePoint(
                    ptEnd,
                    center,
                    -angle);
            }

            // For example, with bounds 100 wide at x 0, an unrotated end at x 50 gives 50 percent.
            RelativePosition =
                Utilities.GetRectPtPercent(ptEnd, node.Bounds);
		}


		internal Point GetLocation()
		{
			return GetEndPoint();
		}


		/// <devdoc>
		/// Calculates the actual position of the connection point
		/// in the diagram using its RelativePosition property.
		/// </devdoc>
		public virtual Point GetEndPoint()
		{
            // A set anchor point takes priority over the stored relative location.
            Point pt = (AnchorPointDetails.AnchorPoint == null) ? AnchorPointDetails.RelativeLocation : AnchorPointDetails.AnchorPoint.Location;

            Point point =
				Utilities.RectPtFromPercent(
					pt,
					node.Bounds);

			double angle = node.RotationAngle;
			// Rotation is applied last, about the bounds' center, mirroring the unrotation in
			// SaveEndRelative.
			if (angle != 0)
			{
				Point center = Utilities.GetCenter(node.Bounds);
				point = Utilities.RotatePoint(
					point,
					center,
					angle);
			}

			return point;
		}


		public virtual Point GetIntersection(Point pt1, Point pt2)
		{
			return Node.GetIntersection(pt1, pt2);
		}


		protected internal virtual DiagramNode Node
		{
			get { return node; }
		}


		protected internal DiagramLink Link
		{
			get { return link; }
		}


		public virtual bool GetAnchorPos(int anchorIdx, ref Point point)
		{
			AnchorPattern anchors = Node.AnchorPattern;
			// Out-of-range indexes, including -1, and a node without an anchor pattern return
			// false and leave point unchanged.
			if (anchors != null &&
				0 <= anchorIdx &&
				anchorIdx < anchors.Points.Count)
			{
				AnchorPoint anchor = anchors.Points[anchorIdx];
				Size shapeSize = this.Node.Size;
				Rect shapeRect = Utilities.ToRect(shapeSize);
				// The anchor is resolved in a rectangle of the node's size at the origin, then
				// mapped to diagram coordinates.
				point = anchor.GetPosition(shapeRect);
				point = this.Node.TransformItemToDiagram(point);
                return true;

			}
			else
			{
				return false; 
			}
		}


		protected bool Incoming
		{
			get { return incoming; }
		}

        /// <summary>
        /// Position of the connection point relative to its node. 
        /// Represents a percentage of the distance from the node's top-left corner.
        /// </summary>
        public Point RelativePosition
		{
			get { return AnchorPointDetails.RelativeLocation; }
			set { AnchorPointDetails.RelativeLocation = value; }
		}


		/// <devdoc>
		/// Returns the point which the layout should use
		/// as initial point for the "other side" of the link.
		/// </devdoc>
		public virtual Point GetInitialPoint()
		{
			return node.GetCenter();
		}


		public virtual Rect GetNodeRect(bool rotated)
		{
			return node.Bounds;
		}


		/// <devdoc>
		/// Tests whether this ConnectionPoint's node overlaps another node. 
		/// Useful in repositioning algorithms.
		/// </devdoc>
		public bool NodesIntersect(ConnectionPoint connectionPoint)
		{
			if (!Utilities.RectIntersects(
				GetNodeRect(false), connectionPoint.GetNodeRect(false)))
				return false;

			return true;
		}


		internal virtual Point GetAnchoredPoint(AnchorPosition anchor, bool useRotation)
		{ 
			Point anchored = Node.GetAnchor(anchor, useRotation);
			return node.TransformItemToDiagram(anchored);
		}


        /// <summary>
        /// Index of the anchor point where the connection point is anchored.
        /// </summary>
        /// <remarks>
        /// Set the index to -1 to detach the connection point from anchor points. Use the <see cref="GetAnchorPos"/> method 
        /// to get the position of an anchor point of the node.
        /// </remarks>
        public int AnchorPointIndex
		{
            get { return AnchorPointDetails.Index; }
			set
			{
				// Setting the current index again does nothing, so the link is not repositioned.
				if (value == AnchorPointDetails.Index)
					return;

				Point anchorPoint = new Point();
				if (GetAnchorPos(value, ref anchorPoint))
				{
                    AnchorPointDetails.SetAnchor(Node.AnchorPattern, value);
                    AnchorPointDetails.SetDiagramLocation(node, anchorPoint);
				}
				else
				{
                    // An index with no valid anchor detaches the point, storing -1 instead of the
                    // requested value.
                    AnchorPointDetails.Index = -1;
				}

				// The link is repositioned after every real change, including a detach.
				link.UpdatePosFromOrgAndDest();
			}
		}

       internal AnchorPointDetails AnchorPointDetails { get; set; }


		protected internal virtual AnchorPointDetails GetNearestAnchorPoint(Point point)
		{
            return node.AnchorPattern == null ? null : node.GetNearestAnchor(point, node.AnchorPattern, true, link, incoming);
		}


        protected internal virtual AnchorPointDetails GetNearestBorderPoint(Point point)
        {
            return new AnchorPointDetails { DiagramLocation = node.GetNearestOutlinePt(point) };
        }

        internal void ChooseBestAnchorPoint(Point point)
        {
            // Falls back to the nearest outline point when the node has no anchor pattern or no
            // anchor is found.
            AnchorPointDetails = GetNearestAnchorPoint(point) ?? GetNearestBorderPoint(point);
        }


		/// <devdoc>
		/// Identifies the table row referenced by the connection point.
		/// </devdoc>
		public virtual int Row
		{
			// Plain nodes have no table rows; -1 means none, and the setter ignores values.
			get { return -1; }
			internal set { }
		}


		/// <devdoc>
		/// Determines whether a modification to the associated node or link
		/// requires updating the state of the link.
		/// </devdoc>
		public virtual bool LinkChanges(
			DiagramItem item, Point point, bool isDiagramCoordinate)
		{
			// A change to this point's own node returns false; any other item returns true.
			return node != item;
		}


		/// <devdoc>
		/// Updates the associated table row if such exists.
		/// </devdoc>
		public virtual void UpdateRow(int rowIndex)
		{}


		private DiagramLink link;
		private DiagramNode node;
		private bool incoming;
	}
}
