/*
 * Wraps links for the layout engine as graph edges with endpoints, a point path, bounds and
 * weight. VirtualFCLink stands for a VirtualLink and derives its path from its endpoint centres.
 * FCLink stands for a DiagramLink, or one segment of it, and keeps its own point list, which
 * Update writes back to the link. Both are filled in two steps: Create stores the source link and
 * options, then Finalize gets the endpoint nodes from the factory, drops repeated or reflexive
 * links as the options require and attaches the rest to their endpoints.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Layout;
using System.Collections;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Base for both link wrappers; holds the shared flags and leaves endpoints, geometry and
	/// source data to subclasses.
	/// </summary>
	internal abstract class AbstractFCLink : ILink, Routable, IElement, IFactoryObject
	{
		bool _isVirtual;
		/// <summary>
		/// Set by SetPoints; FCLink.Update reads it to choose between copying the computed points
		/// and letting the link rearrange its own.
		/// </summary>
		bool _isModified;

		protected AbstractFCLink() { }

		/// <summary>
		/// Called after Create; resolves the endpoints through the factory and attaches the link to
		/// them.
		/// </summary>
		public abstract void Finalize (IFactory factory);
		
		public virtual void SetPoints(List<Point> points)
		{
			_isModified = true;
		}
		
		public abstract void Update();
		public abstract void UpdateFromSource();
		public abstract INode GetOppositeNode(INode aNode);
		public abstract bool Intersects(Rect rect);

		public abstract INode Origin
		{
			get;
		}
		
		public abstract INode Destination
		{
			get;
		}
		
		public abstract List<Point> Points
		{
			get;
			set;
		}
		public abstract RouteDescriptor CreateRouteDescriptor();
		public abstract void ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, List<Point> resultPoints);
		public abstract Rect GetBounds();

		public abstract IDictionary<object, object> Traits
		{
			get;
		}

        public abstract double Weight
        {
            get;
        }

        public abstract IDictionary<object, object> RuntimeData
        {
            get;
        }

		public bool IsVirtual
		{
			get { return _isVirtual; }
			set { _isVirtual = value; }
		}
		
		public bool IsModified
		{
			get { return _isModified; }
			set { _isModified = value; }
		}
		
		public abstract object Owner
		{
			get;
		}

		public abstract bool IsFrozen
		{
			get;
		}

		public abstract bool IgnoreLayout
		{
			get;
		}
		
		public abstract string Text
		{
			get;
			set;
		}
	}

	internal class VirtualFCLink : AbstractFCLink
	{
		/// <summary>
		/// Source link; its endpoints are read only in Finalize.
		/// </summary>
		VirtualLink _link;
		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks; 
		VirtualFCNode _origin;
		VirtualFCNode _destination;
		Dictionary<object, object> _traits;
		Dictionary<object, object> _runtimeData;
		double _weight;

		public VirtualFCLink()
		{
			_traits = new Dictionary<object, object>();
			_runtimeData = new Dictionary<object, object>();
			_weight = 1;
		}
		
		/// <summary>
		/// Only stores the link and options; the factory argument is not read here, and the
		/// endpoints stay null until Finalize.
		/// </summary>
		public void Create(VirtualLink link,
			bool keepGroups, 
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			IFactory factory)
		{
			_link = link;
			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
		}

		public override void Finalize(IFactory factory)
		{
			_origin = 
				factory.CreateNode(_link.Origin, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks)
				as VirtualFCNode;
			_destination = 
				factory.CreateNode(_link.Destination, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks)		
				as VirtualFCNode;

			// A link is repeated if another link among the origin's out-links reaches the same
			// destination; with direction ignored, a link among the origin's in-links that starts
			// at this destination also counts. Example: L1 and L2 both run from A to B; L1,
			// finalized first, sits in A's out-links, so L2 is ignored and mapped under L1.
			bool ignored = false;
			ILink other = null;
			if (_ignoreRepeatingLinks)
			{
				foreach (ILink opposite in _origin.OutLinks)
				{
					VirtualFCLink otherVirtualLink = (VirtualFCLink)opposite;
					if (otherVirtualLink == this)
						continue;
					if (otherVirtualLink.Destination == _destination)
					{
						ignored = true;
						other = otherVirtualLink;
						break;
					}
				}
				if (_ignoreLinkDirection)
					foreach (ILink opposite in _origin.InLinks)
					{
						VirtualFCLink otherVirtualLink = (VirtualFCLink)opposite;
						if (otherVirtualLink == this)
							continue;
						if (otherVirtualLink.Origin == _destination)
						{
							ignored = true;
							other = otherVirtualLink;
							break;
						}
					}
			}

			// Tested on the source link's ends, not on the mapped nodes. A reflexive link that
			// does not also repeat leaves other null, so it goes to IgnoredLinks but not into the
			// map.
			if (_ignoreReflexiveLinks)
				if (_link.Origin == _link.Destination)
					ignored = true;

			// An ignored link leaves the factory's link list and is detached from both endpoints
			// in either direction, then kept in IgnoredLinks.
			if (ignored)
			{
				factory.Links.Remove(this);
				if (_origin.OutLinks.Contains(this))		
					_origin.RemoveOutLink(this);
				if (_origin.InLinks.Contains(this))		
					_origin.RemoveInLink(this);
				if (_destination.OutLinks.Contains(this))		
					_destination.RemoveOutLink(this);
				if (_destination.InLinks.Contains(this))		
					_destination.RemoveInLink(this);
				factory.IgnoredLinks.Add(this);
				if (other != null)
				{
					// Groups ignored links under the link they repeat, creating the list on first
					// use.
					List<ILink> important = null;
					if (factory.IgnoredLinksMap.ContainsKey(other))
					{
						important = factory.IgnoredLinksMap[other];
					}
					else
					{
						important = new List<ILink>();
						factory.IgnoredLinksMap.Add(other, important);
					}
					important.Add(this);
				}
			}
			else
			{
				// The Contains checks keep a link that is already attached from being added twice.
				if (_origin.OutLinks != null)
				{
					if (!_origin.OutLinks.Contains(this))
						_origin.AddOutLink(this);
				}
				if (_destination.InLinks != null)
				{
					if (!_destination.InLinks.Contains(this))
						_destination.AddInLink(this);
				}
			}
		}
		
		public override void SetPoints(List<Point> points)
		{
			base.SetPoints(points);
		}
		
		public override void Update()
		{
		}

		public override void UpdateFromSource()
		{
		}

		/// <summary>
		/// Any node other than the origin, even one not on this link, yields the origin.
		/// </summary>
		public override INode GetOppositeNode(INode aNode)
		{
			if (aNode == _origin)
				return _destination;
			return _origin;
		}

		public override bool Intersects(Rect rect)
		{
			Rect rc = GetBounds();
			rc.Intersect(rect);
			return !rc.IsEmpty;
		}

		public override INode Origin
		{
			get { return _origin; }
		}

		public override INode Destination
		{
			get { return _destination; }
		}

		/// <summary>
		/// Rebuilt on each read from the current endpoint centres; assigned values are discarded.
		/// </summary>
		public override List<Point> Points
		{
			get
			{
				List<Point> result = new List<Point>();
				if (_origin != null)
					result.Add(_origin.Center);
				if (_destination != null)
					result.Add(_destination.Center);
				return result;
			}
			set
			{
			}
		}

		public override RouteDescriptor CreateRouteDescriptor()
		{
			return null;
		}
		
		public override void ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, List<Point> resultPoints)
		{
		}

		/// <summary>
		/// Union of both endpoint boxes, one box when only one end is set, Rect.Empty when neither
		/// is.
		/// </summary>
		public override Rect GetBounds()
		{
			Rect result = Rect.Empty;
			if (_origin != null)
			{
				result = _origin.Bounds;
				if (_destination != null)
					result.Union(_destination.Bounds);
			}
			else
			{
				if (_destination != null)
					result = _destination.Bounds;
			}
			
			return result;
		}
		
		public override IDictionary<object, object> Traits
		{
			get { return _traits; }
		}

		public override IDictionary<object, object> RuntimeData
		{
			get { return _runtimeData; }
		}

		public override double Weight
		{
			get { return _weight; }
		}

		public override object Owner
		{
			get { return _link;	}
		}

		public override bool IsFrozen
		{
			get { return false; }
		}

		public override bool IgnoreLayout
		{
			get { return false; }
		}

		public override string Text
		{
			get { return ""; }
			set { }
		}
	}

	/// <summary>
	/// Layout edge for a DiagramLink. The options overload of Create covers the whole link; the
	/// segment overload covers one segment between two given nodes and writes back only that
	/// segment's end points.
	/// </summary>
	internal class FCLink : AbstractFCLink
	{
		DiagramLink _link;
		/// <summary>
		/// Stays 1 unless the segment overload of Create sets it.
		/// </summary>
		double _weight = 1;
		bool _keepGroups;
		bool _ignoreLinkDirection;
		bool _ignoreReflexiveLinks;
		bool _containersAsSingleNodes;
		bool _ignoreRepeatingLinks;            
		FCNode _origin;
		FCNode _destination;
		List<Point> _points;
		/// <summary>
		/// -1 means the whole link; otherwise the index of the segment this edge stands for.
		/// </summary>
		int _segmentIndex = -1;

		public FCLink()
		{
		}
		
		/// <summary>
		/// Copies the link's control points into _points at once, so arrow must not be null.
		/// </summary>
		public void Create(DiagramLink arrow, 
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks, 
			IFactory factory)
		{
			_link = arrow;
			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;			
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
			UpdateFromSource();
		}
		
		/// <summary>
		/// Starts as a straight two-point path between the node centres and attaches itself to both
		/// nodes here rather than in Finalize.
		/// </summary>
		public void Create(DiagramLink link, int segmentIndex, double weight, FCNode origin, FCNode destination)
		{
			_link = link;
			_segmentIndex = segmentIndex;
			_origin = origin;
			_destination = destination;
			_weight = weight;
			_points = new List<Point>();
			_points.Add(origin.Center);
			_points.Add(destination.Center);
			
			if (!_origin.OutLinks.Contains(this))		
				_origin.AddOutLink(this);
			if (!_destination.InLinks.Contains(this))		
				_destination.AddInLink(this);
		}

		public override void Finalize(IFactory factory)
		{
			_origin = 
				factory.CreateNode(_link.Origin, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks) 
				as FCNode;
			_destination = 
				factory.CreateNode(_link.Destination, _keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks, _containersAsSingleNodes, _ignoreRepeatingLinks)
				as FCNode;

			bool ignored = false;
			ILink other = null;
			// Same repeat test as VirtualFCLink, but every neighbouring link is cast to FCLink, so
			// all links on these nodes must be FCLinks or the cast throws.
			if (_ignoreRepeatingLinks)
			{
				foreach (ILink opposite in _origin.OutLinks)
				{
					FCLink fcLink = (FCLink)opposite;
					if (fcLink == this)
						continue;
					if (fcLink.Destination == _destination)
					{
						ignored = true;
						other = fcLink;
						break;
					}
				}
				if (_ignoreLinkDirection)
					foreach (ILink opposite in _origin.InLinks)
					{
						FCLink fcLink = (FCLink)opposite;
						if (fcLink == this)
							continue;
						if (fcLink.Origin == _destination)
						{
							ignored = true;
							other = fcLink;
							break;
						}
					}
			}

			if (ignored)
			{
				factory.Links.Remove(this);
				if (_origin.OutLinks.Contains(this))		
					_origin.RemoveOutLink(this);
				if (_origin.InLinks.Contains(this))		
					_origin.RemoveInLink(this);
				if (_destination.OutLinks.Contains(this))		
					_destination.RemoveOutLink(this);
				if (_destination.InLinks.Contains(this))		
					_destination.RemoveInLink(this);
				factory.IgnoredLinks.Add(this);
				if (other != null)
				{
					List<ILink> important = null;
					if (factory.IgnoredLinksMap.ContainsKey(other))
					{
						important = factory.IgnoredLinksMap[other];
					}
					else
					{
						important = new List<ILink>();
						factory.IgnoredLinksMap.Add(other, important);
					}
					important.Add(this);
				}
			}
			else
			{
				if (_origin.OutLinks != null)
				{
					if (!_origin.OutLinks.Contains(this))
						_origin.AddOutLink(this);
				}
				if (_destination.InLinks != null)
				{
					if (!_destination.InLinks.Contains(this))
						_destination.AddInLink(this);
				}
			}
		}
		
		/// <summary>
		/// Links excluded from layout keep their points. The list is copied, so later changes to
		/// the caller's list do not reach this edge.
		/// </summary>
		public override void SetPoints(List<Point> points)
		{
			if (_link == null) return;

			if (_link.IgnoreLayout)
				return;

			_points = new List<Point>(points);

			base.SetPoints(points);
		}
		
		public override void Update()
		{
			if (_link == null) return;
			if (_link.IgnoreLayout)
				return;
			
			bool oldAutoRoute = _link.AutoRoute;

			_link.SilentAutoRoute = false;

			// A segment edge writes only the link's first control point for segment 0 and only the
			// last for the final segment, since n control points give n-1 segments. Example: 4
			// control points give segments 0 to 2; segment 2 sets control point 3 from the last of
			// _points.
			if (_segmentIndex != -1)
			{
				if (_segmentIndex == 0)
					_link.ControlPoints[0] = _points[0];
				if (_segmentIndex == _link.ControlPoints.Count - 2)
					_link.ControlPoints[_link.ControlPoints.Count - 1] = _points[_points.Count - 1];
			}
			else
			{
				// A modified path replaces all control points. Bezier segments take 3 points each
				// after a shared start, so 7 points give (7-1)/3 = 2 segments; other shapes get
				// one per pair, so 6. Unmodified links keep their points and are rearranged with
				// anchoring ignored.
				if (this.IsModified)
				{
					if (_link.Shape == LinkShape.Bezier)
						_link.SegmentCount = (short)((_points.Count - 1) / 3);
					else
						_link.SegmentCount = (short)(_points.Count - 1);
					_link.ControlPoints.Clear();
					_link.ControlPoints.AddRange(_points);
				}
				else
					_link.ArrangePoints(Anchoring.Ignore);
			}

			_link.SilentAutoRoute = oldAutoRoute;
			// After the control points change, crossings are reset and the link rebuilds itself
			// from its points.
			_link.ResetCrossings();	
			_link.UpdateFromPoints();			
		}

		public override void UpdateFromSource()
		{
			// A copy, so edits to _points do not touch the link until Update.
			_points = new List<Point>(_link.ControlPoints);
		}

		/// <summary>
		/// Any node other than the destination, even one not on this link, yields the destination.
		/// </summary>
		public override INode GetOppositeNode(INode aNode)
		{
			if (aNode == this.Destination)
				return this.Origin;
			return this.Destination;
		}
		
		public override RouteDescriptor CreateRouteDescriptor()
		{
			if (_link == null)
				return null;
			return ((Routable)_link).CreateRouteDescriptor();
		}
		
		public override void ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, List<Point> resultPoints)
		{
			if (_link == null)
				return;
			((Routable)_link).ApplyRoute(routePoints, routeDescriptor, resultPoints);
		}

		/// <summary>
		/// Cheap tests run first: no box overlap means no hit, and a box inside rect or any vertex
		/// inside rect means a hit. Then each path segment is tested against the four rectangle
		/// edges, with (j+1)%4 pairing the last corner back to the first. A one-point path has no
		/// segments.
		/// </summary>
		public override bool Intersects(Rect rect)
		{
			Rect bounds = GetBounds();
			if (!Utilities.IntersectsWith(bounds, rect))
				return false;
			if (Utilities.Contains(rect, bounds))
				return true;
			for (int i = 0; i < _points.Count; i++)
			{
				if (rect.Contains(_points[i]))
					return true;
			}
			Point[] rectPoints = new Point[]
				{
					new Point(rect.Left, rect.Top),
					new Point(rect.Right, rect.Top),
					new Point(rect.Right, rect.Bottom),
					new Point(rect.Left, rect.Bottom)
				};
			for (int i = 0, count = _points.Count - 1; i < count; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					Point line1Start = _points[i];
					Point line1End = _points[i+1];
					Point line2Start = rectPoints[j];
					Point line2End = rectPoints[(j+1)%4];
					if (Utilities.Intersect
						(
							line1Start, line1End, line2Start, line2End))
						return true;
				}
			}
			return false;
		}

		public override Rect GetBounds()
		{
			// Needs at least one point. left/top and width/height hold the minimum and maximum
			// coordinates until the end, where the maxima become sizes. Example: points (0,0),
			// (5,-2), (3,4): the ends give X 0..3 and Y 0..4, the middle widens them to X 0..5 and
			// Y -2..4, giving Rect(0,-2,5,6).
			Point ptFirst = _points[0];
			Point ptLast = _points[_points.Count - 1];
			double left = Math.Min(ptFirst.X, ptLast.X);
			double width = Math.Max(ptFirst.X, ptLast.X);
			double top = Math.Min(ptFirst.Y, ptLast.Y);
			double height = Math.Max(ptFirst.Y, ptLast.Y);
			for (int i = 1; i < _points.Count - 1; i++)
			{
				left = Math.Min(left, _points[i].X);
				top = Math.Min(top, _points[i].Y);
				width = Math.Max(width, _points[i].X);
				height = Math.Max(height, _points[i].Y);
			}
			return new Rect(left, top, width - left, height - top);
		}

		public override INode Origin
		{
			get { return _origin; }
		}

		public override INode Destination
		{
			get { return _destination; }
		}

		public override List<Point> Points
		{
			get { return _points; }
			set { _points = value; }
		}

		public override IDictionary<object, object> Traits
		{
			get { return _link.LayoutTraits; }
		}

        public override IDictionary<object, object> RuntimeData
        {
            get
            {
                // The dictionary is stored on the link under LayoutData, so later reads return the
                // same one; a stored value that is not a Hashtable is replaced.
                IDictionary<object, object> data = _link.GetData(RuntimeDataKey.LayoutData) as IDictionary<object, object>;
                if (!(data is Hashtable))
                {
                    data = new Hashtable();
                    _link.SetData(RuntimeDataKey.LayoutData, data);
                }
                return data;
            }
        }

        public override double Weight
        {
            get { return _weight; }
        }
		
		public DiagramLink Link
		{
			get { return _link; }
		}
		
		public override object Owner
		{
			get 
			{
				return _link;
			}
		}

		public override bool IsFrozen
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Read from the link on each call.
		/// </summary>
		public override bool IgnoreLayout
		{
			get 
			{
				return _link.IgnoreLayout;
			}
		}

		public override string Text
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
	}
}
