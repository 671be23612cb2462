/*
 * Layout node wrapping a VirtualNode. Bounds and Center read and write the wrapped node's bounds.
 * Create must run first, or those members have no node to use. Finalize fills the in and out link
 * lists by scanning the factory's links and rebuilds a combined list from them. When link
 * direction is ignored, InLinks and OutLinks both return that combined list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	internal class VirtualFCNode : AbstractFCNode
	{
		private VirtualNode _node;

		private bool _keepGroups;
		private bool _ignoreLinkDirection;
		private bool _ignoreReflexiveLinks;
		private bool _containersAsSingleNodes;
		private bool _ignoreRepeatingLinks;

		private IxvoTran.Layout.LinkCollection _inLinks;
		private IxvoTran.Layout.LinkCollection _outLinks;
		private IxvoTran.Layout.LinkCollection _allLinks;
	
		private IDictionary<object, object> _traits;
		private IDictionary<object, object> _runtimeData;

		private double _weight;

		public VirtualFCNode()
		{
			_inLinks = new IxvoTran.Layout.LinkCollection();
			_outLinks = new IxvoTran.Layout.LinkCollection();
			_allLinks = new IxvoTran.Layout.LinkCollection();

			_traits = new Dictionary<object, object>();
			_runtimeData = new Dictionary<object, object>();
			// Every node of this type has a fixed weight of 1.
			_weight = 1;
		}

		/// <summary>
		/// Only records the node and the options. Link lists stay empty until Finalize runs.
		/// </summary>
		public void Create(VirtualNode node, bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks, IFactory factory)
		{
			_node = node;

			_keepGroups = keepGroups;
			_ignoreLinkDirection = ignoreLinkDirection;
			_ignoreReflexiveLinks = ignoreReflexiveLinks;
			_containersAsSingleNodes = containersAsSingleNodes;
			_ignoreRepeatingLinks = ignoreRepeatingLinks;
		
		}

		/// <summary>
		/// Scans every link the factory holds. The Contains checks stop links already added through
		/// AddInLink or AddOutLink from being added twice. The combined list is rebuilt with
		/// in-links first, so a self-loop appears in it twice.
		/// </summary>
		public override void Finalize(IFactory factory)
		{
			foreach (IxvoTran.Layout.ILink link in factory.Links)
			{
				if (link.Origin == this && !_outLinks.Contains(link))
					_outLinks.Add(link);
				if (link.Destination == this && !_inLinks.Contains(link))
					_inLinks.Add(link);
			}

			_allLinks = new IxvoTran.Layout.LinkCollection();
			_allLinks.AddRange(_inLinks);
			_allLinks.AddRange(_outLinks);
		}

		public void AddInLink(ILink link)
		{
			_inLinks.Add(link);
			_allLinks.Add(link);
		}

		/// <summary>
		/// The Contains guard affects only the in list; the combined list is asked to remove the
		/// link in any case.
		/// </summary>
		public void RemoveInLink(ILink link)
		{
			if (_inLinks.Contains(link))
				_inLinks.Remove(link);
			_allLinks.Remove(link);
		}

		public void AddOutLink(ILink link)
		{
			_outLinks.Add(link);
			_allLinks.Add(link);
		}
		
		public void RemoveOutLink(ILink link)
		{
			if (_outLinks.Contains(link))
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
				// With direction ignored, every attached link counts as both incoming and
				// outgoing.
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

		public override Point Center
		{
			// Bounds (10, 20, 100, 40) give a center of (60, 40). The setter moves the box and
			// keeps its size.
			get { return new Point(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2); }
			set { Bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height); }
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
			get { return _node; }
		}

		public override bool IsFrozen
		{
			// Virtual nodes are never frozen and never skipped by layout.
			get { return false; }
		}

		public override bool IgnoreLayout
		{
			get { return false; }
		}

		public override string Text
		{
			// No caption exists; values set here are discarded.
			get { return ""; }
			set {}
		}

		#endregion
	}
}
