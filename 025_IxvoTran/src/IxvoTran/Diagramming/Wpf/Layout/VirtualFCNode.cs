/*
 * Wraps a NodeItem as a layout node whose link lists come from the factory instead of from the
 * diagram. Links register through the Add and Remove methods while they finalize, and Finalize
 * scans the factory's links to add any that are missing. The in, out and combined lists change
 * together. Both directions return the combined list when link direction is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Layout node wrapping a NodeItem such as a group; link lists are gathered from the factory
	/// instead of from diagram items.
	/// </summary>
	internal class VirtualFCNode : AbstractFCNode
	{
		private NodeItem _node;

		private bool _keepGroups;
		private bool _ignoreLinkDirection;
        private bool _ignoreReflexiveLinks;
        private bool _containersAsSingleNodes;
        private bool _ignoreRepeatingLinks;

		private LinkCollection _inLinks;
		private LinkCollection _outLinks;
		private LinkCollection _allLinks;

		private IDictionary _traits;
		private IDictionary _runtimeData;
		private double _weight;

        public VirtualFCNode()
        {
            _inLinks = new LinkCollection();
            _outLinks = new LinkCollection();
            _allLinks = new LinkCollection();
		
			_traits = new Dictionary<object, object>();
			_runtimeData = new Dictionary<object, object>();
			_weight = 1;
		}

        public void Create(NodeItem node, 
			bool keepGroups, 
			bool ignoreLinkDirection, 
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			IFactory factory)
		{
			this._node = node;

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
		}

		/// <summary>
		/// Adds each factory link that starts or ends at this node, then rebuilds the combined list
		/// as in-links followed by out-links. A link from this node to itself sits in both lists,
		/// and so appears twice in the combined one.
		/// </summary>
		public override void Finalize(IFactory factory)
		{
			foreach (ILink link in factory.Links)
			{
				if (link.Origin == this && !_outLinks.Contains(link))
				{
					_outLinks.Add(link);
				}

				if (link.Destination == this && !_inLinks.Contains(link))
				{
					_inLinks.Add(link);
				}
			}

			_allLinks = new LinkCollection();
			_allLinks.AddRange(_inLinks);
			_allLinks.AddRange(_outLinks);
		}

		/// <summary>
		/// Repeated adds and removals of absent links are ignored, and each change is copied to the
		/// combined list.
		/// </summary>
		public void AddInLink(ILink link)
		{
            if (_inLinks == null)
                return;

            if (_inLinks.Contains(link))
				return;

			_inLinks.Add(link);
            _allLinks.Add(link);
        }

		public void RemoveInLink(ILink link)
		{
            if (_inLinks == null)
                return;
            
            if (!_inLinks.Contains(link))
				return;

			_inLinks.Remove(link);
            _allLinks.Remove(link);
        }

		public void AddOutLink(ILink link)
		{
            if (_outLinks == null)
                return;

            if (_outLinks.Contains(link))
				return;

			_outLinks.Add(link);
			_allLinks.Add(link);
        }

		public void RemoveOutLink(ILink link)
		{
            if (_outLinks == null)
                return;

            if (!_outLinks.Contains(link))
				return;

			_outLinks.Remove(link);
			_allLinks.Remove(link);
        }

		#region INode Members

		public override Rect Bounds
		{
			get
			{
				return _node.Bounds;
			}
			set
			{
				_node.Bounds = value;
			}
		}

		public override LinkCollection OutLinks
		{
			get
			{
                if (_ignoreLinkDirection)
					return _allLinks;

				return _outLinks;
			}
		}

		public override LinkCollection InLinks
		{
			get
			{
				if (_ignoreLinkDirection)
					return _allLinks;

				return _inLinks;
			}
		}

		/// <summary>
		/// Master and Subordinates are always null for this class.
		/// </summary>
		public override INode Master
		{
			get
			{
				return null;
			}
		}

		public override NodeCollection Subordinates
		{
			get
			{
				return null;
			}
		}

        /// <summary>
        /// Center and Bounds are derived from each other; setting the center moves the node and
        /// keeps its size. Bounds (10, 20, 40, 30) give center (30, 35), and setting center (100,
        /// 100) gives Bounds (80, 85, 40, 30).
        /// </summary>
        public override Point Center
        {
            get
            {
                return new Point(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2);
            }

            set
            {
                Bounds = new Rect(
                    value.X - Bounds.Width / 2,
                    value.Y - Bounds.Height / 2,
                    Bounds.Width, Bounds.Height);
            }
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

		/// <summary>
		/// The weight is fixed at 1 by the constructor, which also creates the empty traits and
		/// runtime data dictionaries.
		/// </summary>
		public override double Weight
		{
			get { return _weight; }
		}

		#endregion

		#region IFactoryObject

		public override object Owner
		{
			get { return _node; }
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

		/// <summary>
		/// Expects another VirtualFCNode, since the cast fails otherwise. Nodes with no item
		/// compare equal. When both data items are IComparable they decide the order; otherwise the
		/// items' hash codes do.
		/// </summary>
		public override int CompareTo(INode other)
		{
			VirtualFCNode otherNode = (VirtualFCNode)other;

			if (_node == null || otherNode._node == null)
				return 0;

			IComparable n1 = _node.DataItem as IComparable;
			IComparable n2 = otherNode._node.DataItem as IComparable;

			if (n1 != null && n2 != null)
				return n1.CompareTo(n2);

			return _node.GetHashCode().CompareTo(otherNode._node.GetHashCode());
		}
    }
}
