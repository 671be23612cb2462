/*
 * Converts VirtualNode and VirtualLink objects into layout nodes and links. It caches them per
 * source object and keeps creation order, like the diagram factory, but with no master swap and no
 * frozen or IgnoreLayout checks. An optional item set limits which objects take part.
 * FinalizeCreation only drains the pending queue, calling Finalize until no new objects appear.
 * The ignored-link collections start empty and are handed out as they are.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;

using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	internal class VirtualFactory : IFactory
	{
        /// <summary>
        /// Null when the constructor receives null items, which turns every membership check off.
        /// </summary>
        private Dictionary<object, object> _objects;

        private Dictionary<VirtualNode, IxvoTran.Layout.INode> _nodes;
        private NodeCollection _orderedNodes;

        private Dictionary<VirtualLink, IxvoTran.Layout.ILink> _links;
        private LinkCollection _orderedLinks;

        /// <summary>
        /// Objects waiting for Finalize. Each CreateNode or CreateLink call that builds something
        /// new adds one entry.
        /// </summary>
        private List<IFactoryObject> _pendingCreation;

        private List<ILink> _ignoredLinks;
		private Dictionary<ILink, List<ILink>> _ignoredLinksMap;

        /// <summary>
        /// A repeated item in the sequence makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public VirtualFactory(IEnumerable items)
        {
            if (items != null)
            {
                _objects = new Dictionary<Object, Object>();
                foreach (Object item in items)
                    _objects.Add(item, item);
            }

			_nodes = new Dictionary<VirtualNode, IxvoTran.Layout.INode>();
			_orderedNodes = new NodeCollection();
			
			_links = new Dictionary<VirtualLink, IxvoTran.Layout.ILink>();
			_orderedLinks = new LinkCollection();

            _pendingCreation = new List<IFactoryObject>();
			
			_ignoredLinks = new List<ILink>();
			_ignoredLinksMap = new Dictionary<ILink, List<ILink>>();
        }

		/// <summary>
		/// Returns null for anything that is not a VirtualNode or is outside the filter. A node
		/// seen before gets its cached layout node back.
		/// </summary>
		public virtual IxvoTran.Layout.INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
		{
			VirtualNode diagramNode = node as VirtualNode;
			if (diagramNode == null)
				return null;

            if (_objects != null)
            {
                if (!_objects.ContainsKey(diagramNode))
                    return null;
            }

			if (_nodes.ContainsKey(diagramNode))
				return _nodes[diagramNode];
				
			// Create runs before the node is registered in the cache or in Nodes.
			VirtualFCNode fcNode = CreateNode();
			fcNode.Create(diagramNode, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, 
				containersAsSingleNodes, ignoreRepeatingLinks, this);
			_orderedNodes.Add(fcNode);
			_nodes[diagramNode] = fcNode;

			_pendingCreation.Add(fcNode);

			return fcNode;
		}

		/// <summary>
		/// A link is taken only when the link and both of its endpoints pass the filter.
		/// </summary>
		public IxvoTran.Layout.ILink CreateLink(object link, bool keepGroups, bool ignoreLinkDirection,
			bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
		{
			VirtualLink diagramLink = link as VirtualLink;
			if (diagramLink == null)
				return null;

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

			// Create runs before the link is registered in the cache or in Links.
			VirtualFCLink fcLink = CreateLink();
			fcLink.Create(diagramLink, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks,
				containersAsSingleNodes, ignoreRepeatingLinks, this);
			_orderedLinks.Add(fcLink);
			_links[diagramLink] = fcLink;

			_pendingCreation.Add(fcLink);

			return fcLink;
		}

        /// <summary>
        /// Each round takes a snapshot and clears the queue, so objects queued during Finalize are
        /// handled in the next round.
        /// </summary>
        public void FinalizeCreation(bool replaceRoundedLinks)
        {
            while (_pendingCreation.Count > 0)
            {
                IFactoryObject[] pending = _pendingCreation.ToArray();
                _pendingCreation.Clear();

                for (int i = 0; i < pending.Length; i++)
                    pending[i].Finalize(this);
            }
        }

        /// <summary>
        /// Protected hooks that the reversed virtual factory overrides to swap in other node and
        /// link types.
        /// </summary>
        protected virtual VirtualFCNode CreateNode()
        {
            return new VirtualFCNode();
        }

		protected virtual VirtualFCLink CreateLink()
		{
            return new VirtualFCLink();
		}

        public IxvoTran.Layout.NodeCollection Nodes
        {
            get { return _orderedNodes; }
        }

        public IxvoTran.Layout.LinkCollection Links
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
