/*
 * Converts DiagramNode and DiagramLink objects into layout nodes and links. Each result is cached
 * per source object, so asking again returns the same instance. Creation order is kept in Nodes
 * and Links. An optional item set limits which objects may take part. Each new object is queued,
 * and FinalizeCreation must run after creation ends to call Finalize on the queue. It can then
 * also split Bezier links into three-link chains through two extra nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;

using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	internal class StraightFactory : IFactory
	{
        /// <summary>
        /// Stays null when the constructor receives null items, and every membership check is then
        /// skipped.
        /// </summary>
        private Dictionary<object, object> _objects;

        /// <summary>
        /// Objects created but not yet finalized. FinalizeCreation drains this list.
        /// </summary>
        private List<IFactoryObject> _pendingCreation;

        private Dictionary<DiagramNode, IxvoTran.Layout.INode> _nodes;
        private NodeCollection _orderedNodes;
		
		private System.Collections.Generic.Dictionary<DiagramLink, IxvoTran.Layout.ILink> _links;
        private LinkCollection _orderedLinks;
		private List<ILink> _ignoredLinks;
		
		private System.Collections.Generic.Dictionary<ILink, List<ILink>> _ignoredLinksMap;

        /// <summary>
        /// Adding each item to a Dictionary means a repeated item in the sequence throws
        /// ArgumentException.
        /// </summary>
        public StraightFactory(IEnumerable items)
        {
            if (items != null)
            {
                _objects = new Dictionary<Object, Object>();
                foreach (Object item in items)
                    _objects.Add(item, item);
            }

            _nodes = new Dictionary<DiagramNode, IxvoTran.Layout.INode>();
            _orderedNodes = new NodeCollection();

            _links = new Dictionary<DiagramLink, ILink>();
            _orderedLinks = new LinkCollection();

            _ignoredLinks = new List<ILink>();
            _ignoredLinksMap = new Dictionary<ILink, List<ILink>>();
			
			_pendingCreation = new List<IFactoryObject>();
		}

		public virtual IxvoTran.Layout.INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
		{
			DiagramNode diagramNode = node as DiagramNode;
			if (diagramNode == null)
				return null;

			// If keepGroups is set, or the master is a ContainerNode while containersAsSingleNodes
			// is set, the master takes the child's place, so children collapse into their master's
			// layout node.
			DiagramNode master = FCNode.GetAbsoluteNodeMaster(diagramNode, _objects, _nodes) as DiagramNode;
			if (keepGroups == true || (master is ContainerNode && containersAsSingleNodes == true))
			{
				if (master != null)
				{
					diagramNode = master;
				}
			}
			// This check runs after any master has been swapped in, so a frozen master also keeps
			// its members out of the layout.
			if (diagramNode.Frozen)
				return null;

            if (_objects != null)
            {
                if (!_objects.ContainsKey(diagramNode))
                    return null;
            }

			if (_nodes.ContainsKey(diagramNode))
				return _nodes[diagramNode];
				
			FCNode fcNode = CreateNode();
			// The node is added to Nodes and to the cache before Create runs. A lookup of the same
			// diagram node made during Create therefore finds this instance.
			_orderedNodes.Add(fcNode);
			_nodes[diagramNode] = fcNode;
			fcNode.Create(diagramNode, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, 
				containersAsSingleNodes, ignoreRepeatingLinks, this);
			_pendingCreation.Add(fcNode);

			return fcNode;
		}

		public virtual IxvoTran.Layout.ILink CreateLink(object link,
			bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
		{
			DiagramLink diagramLink = link as DiagramLink;
			if (diagramLink == null)
				return null;

			// A link marked IgnoreLayout gets no layout link at all, and the method returns null.
			if (diagramLink.IgnoreLayout)
				return null;

            // When a filter is set, the link and both of its endpoints must be in it; otherwise
            // the method returns null.
            if (_objects != null)
            {
                if (!_objects.ContainsKey(diagramLink))
                    return null;

                if (!_objects.ContainsKey(diagramLink.Origin))
                    return null;

                if (!_objects.ContainsKey(diagramLink.Destination))
                    return null;
            }
			
			if (_links.ContainsKey(diagramLink))
				return _links[diagramLink];

			FCLink fcLink = CreateLink();
			_orderedLinks.Add(fcLink);
			_links[diagramLink] = fcLink;
			fcLink.Create(diagramLink, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks,
				containersAsSingleNodes, ignoreRepeatingLinks, this);
			_pendingCreation.Add(fcLink);

			return fcLink;
		}

        protected virtual FCNode CreateNode()
        {
            return new FCNode();
        }

		protected virtual FCLink CreateLink()
		{
            return new FCLink();
        }

		/// <summary>
		/// Finalize may create more objects, which join the queue. Taking a snapshot and then
		/// clearing the list sends those new objects to the next round. The loop stops after a
		/// round that queues nothing.
		/// </summary>
		public void FinalizeCreation(bool replaceRoundedLinks)
		{
            while (_pendingCreation.Count > 0)
            {
                IFactoryObject[] pending = _pendingCreation.ToArray();
                _pendingCreation.Clear();

                for (int i=0; i<pending.Length; i++)
                    pending[i].Finalize(this);
            }

			if (replaceRoundedLinks)
			{
				// Copying the keys gives a fixed list to loop over.
				List<DiagramLink> diagramLinks = new List<DiagramLink>(_links.Keys);
				
				foreach (DiagramLink link in diagramLinks)
				{
					if (link.Shape == LinkShape.Bezier)
					{
						Point p = MiddlePoint(link);

						IxvoTran.Layout.ILink fcLink = _links[link];
		
						// The two middle nodes stand for points 1 and 2 of the chain. They go into
						// Nodes but not into the cache or the pending queue.
						FCNode middle0 = CreateNode();
						middle0.Create(link, 1);

						FCNode middle2 = CreateNode();
						middle2.Create(link, 2);
		
						FCLink fcLink0 = CreateLink();
						// Each of the three links gets a third of the old weight; a weight of 3
						// gives three links of 1 each.
						fcLink0.Create(link, 0, fcLink.Weight / 3, 
							fcLink.Origin as FCNode, middle0);

						FCLink fcLink1 = CreateLink();
						fcLink1.Create(link, 1, fcLink.Weight / 3, middle0, middle2);

						FCLink fcLink2 = CreateLink();
						fcLink2.Create(link, 2, fcLink.Weight / 3, middle2, 
							fcLink.Destination as FCNode);

						_orderedNodes.Add(middle0);
						_orderedNodes.Add(middle2);

						_orderedLinks.Add(fcLink0);
						_orderedLinks.Add(fcLink1);
						_orderedLinks.Add(fcLink2);
						// The replaced link leaves Links and is detached from both endpoints, but
						// it stays as a value in the _links map.
						_orderedLinks.Remove(fcLink);
						
						(fcLink.Origin as FCNode).RemoveOutLink(fcLink);
						(fcLink.Destination as FCNode).RemoveInLink(fcLink);
					}
				}
			}
		}
		/// <summary>
		/// Averages the first and last control points; (0,0) and (10,4) give (5,2). The link needs
		/// at least one control point.
		/// </summary>
		private static Point MiddlePoint(DiagramLink link)
		{
			List<Point> c = link.ControlPoints;
			return new Point((c[0].X + c[c.Count - 1].X) / 2,
				(c[0].Y + c[c.Count - 1].Y) / 2);
		}

        public virtual IxvoTran.Layout.NodeCollection Nodes
        {
            get { return _orderedNodes; }
        }

        public virtual IxvoTran.Layout.LinkCollection Links
        {
            get { return _orderedLinks; }
        }

        /// <summary>
        /// Null when no item filter was given.
        /// </summary>
        public IDictionary<object, object> Items
        {
            get { return _objects; }
        }

        public List<IxvoTran.Layout.ILink> IgnoredLinks
		{
			get { return _ignoredLinks; }
		}

        public Dictionary<IxvoTran.Layout.ILink, List<ILink>> IgnoredLinksMap
		{
			get { return _ignoredLinksMap; }
		}
	}
}
