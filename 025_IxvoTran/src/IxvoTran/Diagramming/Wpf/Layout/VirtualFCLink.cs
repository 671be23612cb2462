/*
 * Stands for a link between virtual nodes such as groups. It holds a LinkItem, resolves both ends
 * to virtual nodes in Finalize, and takes its points and bounds from those nodes instead of
 * storing geometry. It keeps its own traits, runtime data and a weight of 1. Its update and
 * routing members do nothing, so layout results are not written back through it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Represents virtual link objects, e.g. links between groups.
	/// </summary>
	internal class VirtualFCLink : AbstractFCLink
	{
        private LinkItem _link;

        private bool _keepGroups;
		private bool _ignoreLinkDirection;
        private bool _ignoreReflexiveLinks;
        private bool _containersAsSingleNodes;
        private bool _ignoreRepeatingLinks;

		private VirtualFCNode _origin;
		private VirtualFCNode _destination;

		private Dictionary<object, object> _traits;
		private Dictionary<object, object> _runtimeData;
		private double _weight;

		/// <summary>
		/// Traits and runtime data live in private dictionaries, not on the LinkItem.
		/// </summary>
		public VirtualFCLink()
		{
			_traits = new Dictionary<object, object>();
			_runtimeData = new Dictionary<object, object>();
			_weight = 1;
		}

        /// <summary>
        /// Only stores the item and the options; the end nodes stay null until Finalize.
        /// </summary>
        public void Create(LinkItem link,
            bool keepGroups,
            bool ignoreLinkDirection,
            bool ignoreReflexiveLinks,
            bool containersAsSingleNodes,
            bool ignoreRepeatingLinks,
            IFactory factory)
        {
			this._link = link;

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
		}

		public override void Finalize(IFactory factory)
        {
			_origin = factory.CreateNode(_link.Origin,
				_keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks,
				_containersAsSingleNodes, _ignoreRepeatingLinks) as VirtualFCNode;

			_destination = factory.CreateNode(_link.Destination,
				_keepGroups, _ignoreLinkDirection, _ignoreReflexiveLinks,
				_containersAsSingleNodes, _ignoreRepeatingLinks) as VirtualFCNode;

			bool addLink = false;
			ILink otherLink = null;

			// This is the same parallel-link check as in FCLink. It matches another link on the
			// origin with the same destination, or, when direction is ignored, a link coming back
			// from the destination.
			if (_ignoreRepeatingLinks)
			{
				foreach (VirtualFCLink link in _origin.OutLinks)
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
					foreach (VirtualFCLink link in _origin.InLinks)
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

			// A link whose item starts and ends at the same item is also dropped when reflexive
			// links are ignored. If no other link was found, it goes to IgnoredLinks but not to
			// IgnoredLinksMap.
			if (_ignoreReflexiveLinks)
			{
				if (_link.Origin == _link.Destination)
				{
					addLink = true;
				}
			}

			if (addLink)
			{
				factory.Links.Remove(this);
				_origin.RemoveOutLink(this);
				_origin.RemoveInLink(this);
				_destination.RemoveOutLink(this);
				_destination.RemoveInLink(this);

				factory.IgnoredLinks.Add(this);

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

		public override void SetPoints(ArrayList points)
        {
			base.SetPoints(points);
		}

		/// <summary>
		/// Update, UpdateFromSource and the routing members are empty, and SetPoints only sets
		/// IsModified.
		/// </summary>
		public override void Update()
        {
		}

		public override void Update(double dx, double dy)
        {
        }

		public override void UpdateFromSource()
        {
        }

		public override INode GetOppositeNode(INode aNode)
		{
			if (aNode == _origin)
				return _destination;
			else
				return _origin;
		}

		/// <summary>
		/// Intersects the box covering both end nodes with the rectangle. Any overlap counts as a
		/// hit, even where the straight line between the centers would miss the rectangle.
		/// </summary>
		public override bool Intersects(Rect rect)
		{
			Rect bounds = GetBounds();
			bounds.Intersect(rect);

			return !bounds.IsEmpty;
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


		public override PointList Points
		{
			// Built again on each read from the end nodes' centers, so it holds two points after
			// Finalize and fewer before. Values assigned to it are discarded.
			get 
            {
                PointList points = new PointList();
                if (_origin != null)
                    points.Add(_origin.Center);

                if (_destination != null)
                    points.Add(_destination.Center);

                return points;
            }

			set {}
		}

        public override RouteDescriptor CreateRouteDescriptor()
        {
            return null;
        }

        public override void ApplyRoute(List<PointI> routePoints, 
            RouteDescriptor routeDescriptor, PointList resultPoints)
        {
        }

        /// <summary>
        /// Returns the union of both nodes' bounds, one node's bounds if the other is null, or
        /// Rect.Empty if neither node is set.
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
            else if (_destination != null)
                result = _destination.Bounds;

            return result;
        }

		#endregion

		#region IElement Members

		public override IDictionary Traits
		{
			get { return _traits; }
		}

		public override IDictionary RuntimeData
		{
			get { return _runtimeData; }
		}

		public override double Weight
		{
			get { return _weight; }
		}

		#endregion

		#region IFactoryObject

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
			get { return false; }
		}

		#endregion
    }
}
