/*
 * Adapts a diagram link for layout. It copies the link's control points into its own point list,
 * resolves its end nodes through the factory, lets the layout engine change those points, and
 * writes them back to the diagram link in Update. One Create overload wraps a whole link and
 * resolves its endpoints later in Finalize, where repeated links may be dropped. The other wraps
 * one segment between two given nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Represents diagram link objects, e.g. links created by the users.
	/// </summary> 
	internal class FCLink : AbstractFCLink
	{
		/// <summary>
		/// Stops Update from spreading an unmodified link's points evenly. It is static, so setting
		/// it affects every FCLink at once.
		/// </summary>
		internal static bool SuppressArrangePoints;

		private DiagramLink _link;
		/// <summary>
		/// A value of -1 means the wrapper stands for the whole link. Any other value is the index
		/// of the segment it stands for, set by the five-argument Create.
		/// </summary>
		private int _segmentIndex = -1;

		private double _weight;

		private bool _keepGroups;
		private bool _ignoreLinkDirection;
        private bool _ignoreReflexiveLinks;
        private bool _containersAsSingleNodes;
        private bool _ignoreRepeatingLinks;

		private FCNode _origin;
		private FCNode _destination;

		private PointList _points;


		public FCLink()
		{
		}

		/// <summary>
		/// Stores the options so that Finalize can pass them to the factory, and takes the current
		/// control points. Origin and destination stay unset until Finalize runs.
		/// </summary>
		public void Create(DiagramLink arrow,
            bool keepGroups, 
			bool ignoreLinkDirection, 
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			IFactory factory)
		{
			this._link = arrow;

            _keepGroups = keepGroups;
            _ignoreLinkDirection = ignoreLinkDirection;
            _ignoreReflexiveLinks = ignoreReflexiveLinks;
            _containersAsSingleNodes = containersAsSingleNodes;
            _ignoreRepeatingLinks = ignoreRepeatingLinks;

			UpdateFromSource();
		}

		/// <summary>
		/// Segment link between two nodes that already exist. Its points are just the two node
		/// centers, and it adds itself to their link lists at once.
		/// </summary>
		public void Create(DiagramLink link, int segmentIndex, double weight, FCNode origin, FCNode destination)
		{
			this._link = link;
			this._segmentIndex = segmentIndex;
			this._origin = origin;
			this._destination = destination;
			this._weight = weight;

			_points = new PointList();
			_points.Add(origin.Center);
			_points.Add(destination.Center);

			_origin.AddOutLink(this);
			_destination.AddInLink(this);
		}

        public override void Finalize(IFactory factory)
        {
			_origin = factory.CreateNode(_link.Origin, 
                _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, 
				_containersAsSingleNodes, _ignoreRepeatingLinks) as FCNode;

			_destination = factory.CreateNode(_link.Destination, 
                _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks,
				_containersAsSingleNodes, _ignoreRepeatingLinks) as FCNode;

            // When repeating links are ignored, this looks on the origin for another link to the
            // same destination. If link direction is also ignored, a link coming back from the
            // destination counts too. When addLink ends up true, this link is taken out of the
            // layout.
            bool addLink = false;
            ILink otherLink = null;

            if (_ignoreRepeatingLinks)
            {
                foreach (FCLink link in _origin.OutLinks)
                {
                    if (link != this && link.Destination == _destination)
                    {
                        addLink = true;
                        otherLink = link;
                        break;
                    }
                }

                if (_ignoreLinkDirection)
                {
                    foreach (FCLink link in _origin.InLinks)
                    {
                        if (link != this && link.Origin == _destination)
                        {
                            addLink = true;
                            otherLink = link;
                            break;
                        }
                    }
                }
            }

            if (addLink)
            {
                // The link leaves the factory's link list and both lists of both end nodes, and is
                // kept in IgnoredLinks.
                factory.Links.Remove(this);
                _origin.RemoveOutLink(this);
                _origin.RemoveInLink(this);
                _destination.RemoveOutLink(this);
                _destination.RemoveInLink(this);

                factory.IgnoredLinks.Add(this);

                // Files this link under the link that stays, so IgnoredLinksMap lists the parallel
                // links each kept link stands for. For example, if L1 and L2 both go from A to B
                // and L2 finds L1, the map holds L1 → [L2].
                if (otherLink != null)
                {
                    List<ILink> IgnoredLinks = null;

                    if (factory.IgnoredLinksMap.ContainsKey(otherLink))
                    {
                        IgnoredLinks = factory.IgnoredLinksMap[otherLink];
                    }
                    else
                    {
                        IgnoredLinks = new List<ILink>();
                        factory.IgnoredLinksMap.Add(otherLink, IgnoredLinks);
                    }

                    IgnoredLinks.Add(this);
                }
            }
            else
            {
                _origin.AddOutLink(this);
                _destination.AddInLink(this);
            }
        }



		/// <summary>
		/// Links with no diagram link, or ones excluded from layout, keep their points and modified
		/// flag. Otherwise the point list is replaced and the base sets IsModified.
		/// </summary>
		public override void SetPoints(ArrayList points)
        {
            if (_link == null)
                return;

			if ((_link as DiagramLink).IgnoreLayout)
				return;

            _points = new PointList(points);

			base.SetPoints(points);
		}

        public override void Update(double dx, double dy)
        {
            if (_link == null)
                return;

            if (_link.IgnoreLayout)
                return;

            // SilentAutoRoute is cleared while the control points are rewritten. At the end it is
            // set to the value AutoRoute had before.
            bool wasAutoRouting = _link.AutoRoute;
            _link.SilentAutoRoute = false;

			// A segment link moves only the link's ends: the first point for segment 0, and the
			// last point for the final segment. With 4 control points there are 3 segments, so
			// segment 2 (Count - 2) moves point 3.
			if (_segmentIndex != -1)
			{
				if (_segmentIndex == 0)
					_link.ControlPoints[0] = new Point(_points[0].X + dx, _points[0].Y + dy);

				if (_segmentIndex == _link.ControlPoints.Count - 2)
					_link.ControlPoints[_link.ControlPoints.Count - 1] = new Point(_points[_points.Count - 1].X + dx, _points[_points.Count - 1].Y + dy);
			}
			else if (IsModified)
			{
                // Points supplied by the layout replace all control points, each shifted by dx,
                // dy.
                _link.ControlPoints.Clear();

                foreach(Point p in _points)
                {
                    _link.ControlPoints.Add(new Point(p.X + dx, p.Y + dy));
                }

                _link.UpdateFromPoints(false);
			}
			else if (!SuppressArrangePoints)
			{
				// An unchanged link has its points spread evenly unless SuppressArrangePoints is
				// set.
				_link.ShapeImpl.ArrangePointsEvenly(_link, Anchoring.Ignore);
			}

		    _link.SilentAutoRoute = wasAutoRouting;

            // After any branch, crossings are reset and the link is rebuilt from its points.
            _link.ResetCrossings();
            _link.UpdateFromPoints();
        }

		public override void UpdateFromSource()
		{
			this._points = new PointList(_link.ControlPoints);
		}

        public override INode GetOppositeNode(INode aNode)
        {
            if (aNode == Destination)
                return Origin;
            else
                return Destination;
        }

        public override RouteDescriptor CreateRouteDescriptor()
        {
            if(_link == null)
                return null;

            return ((Routable)_link).CreateRouteDescriptor();
        }

		public override void ApplyRoute(List<PointI> routePoints, 
            RouteDescriptor routeDescriptor, PointList resultPoints)
		{
            if (_link == null)
                return;

            ((Routable)_link).ApplyRoute(routePoints, routeDescriptor, resultPoints);
        }

		/// <summary>
		/// Checks if a rectangle intersects the link.
		/// </summary>
		/// <returns>True if the rectangle intersects the link.</returns>
		public override bool Intersects(Rect rect)
		{
			// The checks run from cheap to costly: reject on bounding boxes, accept when the box
			// lies inside the rectangle or any point does, then test each segment against each
			// rectangle edge.
			Rect bounds = GetBounds();

			if (!bounds.IntersectsWith(rect))
				return false;

			if (rect.Contains(bounds))
				return true;

			foreach (Point p in _points)
			{
				if (rect.Contains(p))
					return true;
			}

			Point[] rectPoints = new Point[] {
				new Point(rect.Left, rect.Top),
                new Point(rect.Right, rect.Top),
                new Point(rect.Right, rect.Bottom),
                new Point(rect.Left, rect.Bottom) };

			// A polyline of n points has n - 1 segments, and each is tested against 4 edges, so 3
			// points need up to 8 tests.
			for (int i = 0, count = _points.Count - 1; i < count; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					Point p1 = _points[i];
					Point p2 = _points[i + 1];
					Point p3 = rectPoints[j];
					Point p4 = rectPoints[(j + 1) % 4];

					if (Utilities.SegmentIntersection(p1, p2, p3, p4, out _))
						return true;
				}
			}

			return false;
		}

        public override Rect GetBounds()
        {
            // The first and last points seed the extremes and the loop covers the points between
            // them, so the list must hold at least one point. For the points (0,0), (10,5) and
            // (4,-3), the result is x 0, y -3, width 10, height 8.
            Point start = _points[0];
            Point end = _points[_points.Count - 1];

            double minX = Math.Min(start.X, end.X);
            double maxX = Math.Max(start.X, end.X);
            double minY = Math.Min(start.Y, end.Y);
            double maxY = Math.Max(start.Y, end.Y);

            for (int i = 1; i < _points.Count - 1; ++i)
            {
                minX = Math.Min(minX, _points[i].X);
                minY = Math.Min(minY, _points[i].Y);

                maxX = Math.Max(maxX, _points[i].X);
                maxY = Math.Max(maxY, _points[i].Y);
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

		#region ILink Members

		public override INode Origin
		{
			get { return _origin; }
		}

		public override INode Destination
		{
			get { return _destination; }
		}

		public override IxvoTran.Layout.PointList Points
		{
			get { return _points; }
			set { this._points = value; }
		}

		#endregion

		#region IElement Members

		public override IDictionary Traits
		{
			get { return _link.LayoutTraits; }
		}

		public override IDictionary RuntimeData
		{
			get 
            {
                // Any value under the layout key that is not a Hashtable, including no value, is
                // replaced by a new Hashtable written back to the link. Repeated reads then return
                // the same table.
                IDictionary table = _link.GetData(RuntimeDataKey.LayoutData) as IDictionary;
                
                if (!(table is Hashtable))
                {
                    // replace with new hashtable
                    table = new Hashtable();
                    _link.SetData(RuntimeDataKey.LayoutData, table);
                }

                return table;
            }
		}

		public override double Weight
		{
			get
			{
				// Segment links use the weight given to Create, and whole links use the diagram
				// link's weight.
				if (_segmentIndex != -1)
					return _weight;

				return _link.Weight;
			}
		}

		#endregion

		#region IFactoryObject

		public DiagramLink Link
		{
			get { return _link; }
		}

		public override object Owner
		{
			get { return _link; }
		}

		public override bool IsFrozen
		{
			get { return false; }
		}

		public override bool IgnoreLayout
		{
			get { return _link.IgnoreLayout; }
		}

		#endregion

		public override bool OriginAnchored
		{
			get 
			{
				// -1 counts as unanchored; any other value counts as anchored.
				return _link.OriginAnchor != -1;
			}
		}

		public override bool DestinationAnchored
		{
			get 
			{
				return _link.DestinationAnchor != -1;
			}
		}
    }
}
