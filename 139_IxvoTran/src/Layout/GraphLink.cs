using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a link between two GraphNodes
	/// </summary>
	[Access(AccessType.Internal)]
	internal class GraphLink
	{
		/// <summary>
		/// Both ends need non-null InLinks and OutLinks lists. TreeNode returns null for these, so
		/// a GraphLink cannot join TreeNodes.
		/// </summary>
		private ILink _link;
		private GraphNode _origin;
		private GraphNode _destination;
		private Point _originOffset;
		private Point _destinationOffset;
		private IxvoTran.Diagramming.Hashtable _data;
		internal Object Data;
		private bool reversed;

		/// <summary>
		/// Initializes a new instance of the GraphLink class.
		/// </summary>
		/// <param name="link">The link represented by this GraphLink.</param>
		/// <param name="origin">Origin of the link</param>
		/// <param name="destination">Destination of the link</param>
		public GraphLink(ILink link, GraphNode origin, GraphNode destination)
		{
			_data = new IxvoTran.Diagramming.Hashtable();
			
			_link = link;
			_origin = origin;
			_destination = destination;

			// Offsets are fixed here. Example: first point (110, 50) and origin center (100, 40)
			// give (10, 10). Later node moves and Reverse leave them unchanged.
			Point p = Interop.First(_link.Points);
			Point q = _origin.Center;

			_originOffset = new Point(p.X - q.X, p.Y - q.Y);

			p = Interop.Last(_link.Points);
			q = _destination.Center;

			_destinationOffset = new Point(p.X - q.X, p.Y - q.Y);

			// Constructing registers the link with both nodes, so a second GraphLink for the same
			// link would be listed twice.
			_origin.OutLinks.Add(this);
			_destination.InLinks.Add(this);

		}

		/// <summary>
		/// Initializes a new instance of the GraphLink class.
		/// </summary>
		/// <param name="origin">Origin of the link</param>
		/// <param name="destination">Destination of the link</param>
		public GraphLink(GraphNode origin, GraphNode destination)
		{
			_data = new IxvoTran.Diagramming.Hashtable();

			// Link stays null and both ends sit on the node centers.
			_link = null;
			_origin = origin;
			_destination = destination;

			_originOffset = new Point(0.0, 0.0);
			_destinationOffset = new Point(0.0, 0.0);

			_origin.OutLinks.Add(this);
			_destination.InLinks.Add(this);
		}

		/// <summary>
		/// Gets a value associated with the GraphLink.
		/// </summary>
		/// <param name="key">The key of the data to be retrieved</param>
		/// <returns>The value as an Object</returns>
		public Object GetData(int key)
		{
            // A missing key gives null, indistinguishable from a stored null.
            if (!_data.ContainsKey(key))
                return null;

            return _data[key];
		}

		/// <summary>
		/// Sets a new value to the GraphLink.
		/// </summary>
		/// <param name="key">The key of the data to be set</param>
		/// <param name="data">The new value to be set</param>
		public void SetData(int key, Object data)
		{
			_data[key] = data;
		}

		/// <summary>
		/// Reverses the graph link.
		/// </summary>
		public void Reverse()
		{
			// Two calls restore the original direction. Swapping through the setters keeps both
			// nodes' link lists in step.
			reversed = !reversed;

			GraphNode temp = Origin;
			Origin = Destination;
			Destination = temp;
		}

		/// <summary>
		/// Gets the link represented by the GraphLink.
		/// </summary>
		public ILink Link
		{
			get { return _link; }
		}

		/// <summary>
		/// Gets the origin node of a GraphLink.
		/// </summary>
		public GraphNode Origin
		{
			get { return _origin; }
			set 
			{ 
				// Removing first keeps the old node from still listing this link.
				_origin.OutLinks.Remove(this); 
				_origin = value;
				_origin.OutLinks.Add(this);
			}
		}

		/// <summary>
		/// Gets the destination node of a GraphLink.
		/// </summary>
		public GraphNode Destination
		{
			get { return _destination; }
			set 
			{ 
				_destination.InLinks.Remove(this); 
				_destination = value;
				_destination.InLinks.Add(this);
			}
		}

		/// <summary>
		/// Gets the offset of the start point of the link from the center of its origin node.
		/// </summary>
		public Point OriginOffset
		{
			get { return _originOffset; }
		}

		/// <summary>
		/// Gets the offset of the end point of the link from the center of its destination node.
		/// </summary>
		public Point DestinationOffset
		{
			get { return _destinationOffset; }
		}

		/// <summary>
		/// Gets whether the link is reversed to eliminate loops.
		/// </summary>
		public bool IsReversed
		{
			get { return reversed; }
		}
	}
}
