using System.Windows;
using System.Collections.Generic;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
    /// Implementation of ILink for orthogonal factory
	/// </summary>
	internal class FCLink : ILink, Routable, IFactoryObject
	{
		/// <summary>
		///  For easy access to our model
		/// </summary>
		DiagramLink _link;

		double _weight = 1;
		int _segmentIndex = -1;

		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;

		/// <summary>
		///  This link's origin
		/// </summary>
		FCNode _origin;
		/// <summary>
		///  This link's destination
		/// </summary>
		FCNode _destination;

		/// <summary>
		///  This link's control points
		/// </summary>
		List<Point> _points;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public FCLink() 
		{
		}

		#region Interface implementations
        /// <summary>
        /// Setup a link from a diagram link.
        /// </summary>
        /// <param name="arrow">The diagram link.</param>
        /// <param name="keepGroups">True to keep grouping constraints.</param>
        /// <param name="ignoreLinkDirection">True to ignore link directions when computing layout.</param>
        /// <param name="ignoreReflexiveLinks">True to ignore reflective links when computing layout.</param>
        /// <param name="containersAsSingleNodes">True to keep virtual nodes slighlty further apart.</param>
        /// <param name="ignoreRepeatingLinks">True to prevent double links in undirected graphs.</param>
        /// <param name="factory">The factory that is creating this link, or null.
        /// </param>
        public void Create(DiagramLink arrow, 
			bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks,
            IFactory factory) 
		{
			_link = arrow;

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;

			// Starts with a copy of the diagram link's points; the layout edits this copy until
			// UpdatePoints writes it back.
			_points = new List<Point>(arrow.ControlPoints);
		}

        /// <summary>
        /// Setup the link from right values.
        /// </summary>
        /// <param name="link">The diagram link.</param>
        /// <param name="segmentIndex">A segment index.</param>
        /// <param name="weight">The link weight.</param>
        /// <param name="origin">The origin node.</param>
        /// <param name="destination">The destination node.</param>
        public void Create(DiagramLink link, int segmentIndex, double weight, FCNode origin, FCNode destination) 
		{
			_link = link;

			_segmentIndex = segmentIndex;
			_origin = origin;
			_destination = destination;
			_weight = weight;

			if(!_origin.OutLinks.Contains(this))
				_origin.AddOutLink(this);
			if(!_destination.InLinks.Contains(this))
				_destination.AddInLink(this);
		}

		/// <summary>
		/// When the layout engine finished with node creation lets connect
		/// the link to its end nodes, skipping repeating links if requested
		/// </summary>
		public void Finalize(IFactory factory)
		{
			// Ends are resolved through the factory so several diagram links to the same group
			// share one layout node.
			_origin = factory.CreateNode(_link.Origin, _keepGroups, _ignoreLinkDirection,
				_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks) as FCNode;
			_destination = factory.CreateNode(_link.Destination, _keepGroups, _ignoreLinkDirection,
				_ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks) as FCNode;

			// A later link to the same end pair is moved to the ignored list and recorded under
			// the first link, so its route can be derived from that link after layout.
			if(_ignoreRepeatingLinks)
			{
				bool repeating = false;
				ILink original = null;

				foreach(ILink l in _origin.OutLinks)
				{
					FCLink other = (FCLink)l;
					if(other == this)
						continue;
					if(other.Destination == _destination)
					{
						repeating = true;
						original = other;
						break;
					}
				}

				// In undirected mode a link in the opposite direction between the same nodes also
				// counts as a repeat.
				if(_ignoreLinkDirection)
				{
					foreach(ILink l in _origin.InLinks)
					{
						FCLink other = (FCLink)l;
						if(other == this)
							continue;
						if(other.Origin == _destination)
						{
							repeating = true;
							original = other;
							break;
						}
					}
				}

				if(repeating)
				{
					factory.Links.Remove(this);
					if(_origin.OutLinks.Contains(this))
						_origin.RemoveOutLink(this);
					if(_origin.InLinks.Contains(this))
						_origin.RemoveInLink(this);
					if(_destination.OutLinks.Contains(this))
						_destination.RemoveOutLink(this);
					if(_destination.InLinks.Contains(this))
						_destination.RemoveInLink(this);

					factory.IgnoredLinks.Add(this);

					List<ILink> ignored = null;
					if(factory.IgnoredLinksMap.ContainsKey(original))
					{
						ignored = factory.IgnoredLinksMap[original];
					}
					else
					{
						ignored = new List<ILink>();
						factory.IgnoredLinksMap.Add(original, ignored);
					}
					ignored.Add(this);
					return;
				}
			}

			if(_origin.OutLinks != null)
			{
				if(!_origin.OutLinks.Contains(this))
					_origin.AddOutLink(this);
			}
			if(_destination.InLinks != null)
			{
				if(!_destination.InLinks.Contains(this))
					_destination.AddInLink(this);
			}
		}
		
		/// <summary>
		/// Change points after layout
		/// </summary>
		/// <param name="points">List of absolute points of a link</param>
		public virtual void SetPoints(List<Point> points) 
		{
			if(_link.IgnoreLayout)
				return;

			_points = new List<Point>(points);

			// Too few points for the shape (two points for cascading, under four for Bezier) leave
			// the diagram link unchanged.
			if( (points.Count == 2 && Link.Shape == LinkStyle.Cascading) ||
				(points.Count < 4 && Link.Shape == LinkStyle.Bezier))
				return;

			UpdatePoints();
		}

        /// <summary>
        /// Updates the diagram link after computing the graph layout.
        /// </summary>
		public virtual void UpdatePoints() 
		{
			if(_link.IgnoreLayout)
				return;

			// remember status for later operations
			bool temp = _link.AutoRoute;
			// Auto-routing is switched off while points are written, so the new route is not
			// recomputed over, then restored.
			_link.SilentAutoRoute = false;

			// Case 1. Link has grouppeed itself, we need to change only point
			if(_segmentIndex != -1) {
				// set source or destination point
				if(_segmentIndex == 0)
					_link.ControlPoints[0] = _points[0];
				// For a segment link only the end point is copied, and only when the segment is at
				// the start or end of the link.
				if(_segmentIndex == _link.ControlPoints.Count-2)
					_link.ControlPoints[_link.ControlPoints.Count-1] = _points[_points.Count-1];
			}
			// Case 2. Change points as well as segments and all other vectors
			else {
				// depends on the curve style
				if(_link.Shape == LinkStyle.Bezier)
					_link.SegmentCount = (short)((_points.Count-1)/3);
				else
					_link.SegmentCount = (short)(_points.Count-1);
				_link.ControlPoints.Clear();
				_link.ControlPoints.AddRange(_points);
			}
			// get back flag
			_link.SilentAutoRoute = temp;
			// force the calculation of link layout
			_link.ResetCrossings();
            _link.UpdateFromPoints();
		}

		/// <summary>
		/// Get opposite node to the parameter
		/// </summary>
		/// <param name="aNode">Inquired node</param>
		/// <returns>A origin if aNode == this.Destination, otherwise destination
		/// </returns>
		public virtual INode GetOppositeNode(INode aNode) 
		{
			if(aNode == this.Destination)
				return Origin;
			else
				return Destination;
		}

        /// <summary>
        /// Creates a route description. Required by Router.
        /// </summary>
        /// <returns>A route descriptor.</returns>
		public RouteDescriptor CreateRouteDescriptor() 
		{
			return ((Routable)_link).CreateRouteDescriptor();
		}

        /// <summary>
        /// Applies a route. Required by Router.
        /// </summary>
        /// <param name="routePoints">The points to apply.</param>
        /// <param name="routeDescriptor">Describes the routing.</param>
        /// <param name="resultPoints">Computed points.</param>
		public void ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, List<Point> resultPoints) 
		{
			((Routable)_link).ApplyRoute(routePoints, routeDescriptor, resultPoints);
		}

		/// <summary>
		/// Test if our link intersects the area (not completely inside)
		/// </summary>
		/// <param name="rect">Area isnide</param>
		/// <returns>True if it is in it</returns>
		public bool Intersects(Rect rect) 
		{
			// Get rect around points
			Rect around = GetBounds();
			// A quick bounding-box test rejects most rectangles before the per-segment checks.
			if(!Utilities.IntersectsWith(around, rect))
				return false;
			// Look if it completly inside any of the segments
			else if(Utilities.Contains(rect, around))
				return true;
			else {
				// Test each point
				foreach(Point point in _points) {
					if(rect.Contains(point)) return true;
				}

				// More complex, test each pair of points and draw a rect?
				Point[] corners = {
									  new Point(rect.Left, rect.Top),
									  new Point(rect.Right, rect.Top),
									  new Point(rect.Right, rect.Bottom),
									  new Point(rect.Left, rect.Bottom)
								  };
				int j = 0;
				// Each segment j->j+1 is tested against all four rectangle sides, catching
				// segments that cross the area with no point inside it.
				for(int i = _points.Count-1; j < i; j++) {
					// Test each side/line 0->1->2->3->0
					for(int k = 0; k < 4; k++) {
						// aplicable for polyline diagram since you can
						// not use rect.Contains(p)
						Point p1 = (Point)_points[j];
						Point p2 = (Point)_points[j+1];
						Point p3 = corners[k];
						Point p4 = corners[(k+1)%4];

						if(Utilities.Intersect(p1, p2, p3, p4))
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets bounding rect for tested list of points
		/// </summary>
		/// <returns>Bounding rect</returns>
		private Rect GetBounds() 
		{
			// Requires at least one point; starts the box from both ends and widens it with the
			// interior points.
			Point p1 = _points[0];
			Point p2 = _points[_points.Count-1];

			double l = System.Math.Min(p1.X, p2.X);
			double r = System.Math.Max(p1.X, p2.X);
			double t = System.Math.Min(p1.Y, p2.Y);
			double b = System.Math.Max(p1.Y, p2.Y);
			for(int i = 1; i < _points.Count-1; i++) {
				l = System.Math.Min(l, _points[i].X);
				t = System.Math.Min(t, _points[i].Y);
				r = System.Math.Max(r, _points[i].X);
				b = System.Math.Max(b, _points[i].Y);
			}
			return new Rect(
				l, t, r-l, b-t);
		}

		/// <summary>
		/// Gets a node which is a source of this vector
		/// </summary>
		public virtual INode Origin 
		{
			get 
			{
				return _origin;
			}
		}

		/// <summary>
		/// Gets a node which is a destination of this vector
		/// </summary>
		public virtual INode Destination 
		{
			get 
			{
				return _destination;
			}
		}

		/// <summary>
		/// Gets or sets a list of points which describes a layout of a vector
		/// </summary>
		public virtual List<Point> Points 
		{
			get 
			{
				return _points;
			}
			set 
			{
				_points = value;
			}
		}

		/// <summary>
		/// Gets a collection of properties and flags
		/// </summary>
		public System.Collections.Generic.IDictionary<object, object> Traits 
		{
			get 
			{
				return _link.LayoutTraits;
			}
		}

		/// <summary>
		/// Gets a collection of temporary flags for various purposes
		/// </summary>
		public System.Collections.Generic.IDictionary<object, object> RuntimeData 
		{
			get 
			{
				System.Collections.Generic.IDictionary<object, object> inst = _link.GetData(RuntimeDataKey.LayoutData) 
					as System.Collections.Generic.IDictionary<object, object>;
				if(!(inst is Hashtable)) 
				{
					inst = new Hashtable();
					_link.SetData(RuntimeDataKey.LayoutData, inst);
				}

				return inst;
			}
		}

		/// <summary>
		/// Gets a weight of a link
		/// </summary>
		public virtual double Weight 
		{
			get 
			{
				return _weight;
			}
		}

		/// <summary>
		/// Gets a DiagramLink which this instance represents
		/// </summary>
		public DiagramLink Link
		{
			get
			{
				return _link;
			}
		}

		#endregion
    }
}
