/*
 * Builds layout graph nodes and links from NodeItem and LinkItem objects and caches one wrapper
 * per item, so repeated requests return the same wrapper. Each new wrapper is queued, and
 * FinalizeCreation finalizes the queue in passes. Wrappers queued while a pass runs are handled in
 * the next pass.
 */
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class VirtualFactory : IFactory
	{
		public VirtualFactory(IEnumerable items)
		{
			// With null items nothing is filtered: every NodeItem and LinkItem is accepted, and
			// Items returns null.
			if (items != null)
			{
				_objects = new Dictionary<object,object>();
				// Dictionary.Add throws if the same item appears twice in items.
				foreach (object item in items)
					_objects.Add(item, item);
			}

			_nodes = new Dictionary<NodeItem, INode>();
			_orderedNodes = new NodeCollection();
			_links = new Dictionary<LinkItem, ILink>();
			_orderedLinks = new LinkCollection();
			_pendingCreation = new List<IFactoryObject>();
			_ignoredLinks = new List<ILink>();
			_ignoredLinksMap = new Dictionary<ILink, List<ILink>>();
		}

		public virtual INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			NodeItem vnode = node as NodeItem;
			if (vnode == null)
				return null;

			if (_objects != null && !_objects.ContainsKey(vnode))
				return null;

			// A cached wrapper is returned as is; the flags given in later calls have no effect on
			// it.
			if (_nodes.ContainsKey(vnode))
				return _nodes[vnode];

			// The protected virtual CreateNode lets a subclass supply a derived node type.
			VirtualFCNode result = CreateNode();
			result.Create(vnode, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			_orderedNodes.Add(result);
			_nodes[vnode] = result;
			// Queued so that FinalizeCreation finalizes it after the other creations.
			_pendingCreation.Add(result);

			return result;
		}

		public ILink CreateLink(object link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks)
		{
			LinkItem vlink = link as LinkItem;
			if (vlink == null)
				return null;

			if (_objects != null)
			{
				if (!_objects.ContainsKey(vlink))
					return null;
				// When filtering, a link is accepted only if it and both of its end items are in
				// the set.
				if (!_objects.ContainsKey(vlink.Origin))
					return null;
				if (!_objects.ContainsKey(vlink.Destination))
					return null;
			}

			if (_links.ContainsKey(vlink))
				return _links[vlink];

			VirtualFCLink result = CreateLink();
			result.Create(vlink, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, this);
			_orderedLinks.Add(result);
			_links[vlink] = result;
			_pendingCreation.Add(result);

			return result;
		}

		public void FinalizeCreation(bool replaceRoundedLinks)
		{
			while (_pendingCreation.Count > 0)
			{
				// The queue is copied and cleared before finalizing so that objects added during
				// Finalize go into a fresh queue; the loop ends once a pass adds none.
				IFactoryObject[] objects = _pendingCreation.ToArray();
				_pendingCreation.Clear();
				for (int i = 0; i < objects.Length; ++i)
					objects[i].Finalize(this);
			}
		}

		protected virtual VirtualFCNode CreateNode()
		{
			return new VirtualFCNode();
		}

		protected virtual VirtualFCLink CreateLink()
		{
			return new VirtualFCLink();
		}

		public NodeCollection Nodes
		{
			get { return _orderedNodes; }
		}

		public LinkCollection Links
		{
			get { return _orderedLinks; }
		}

		public IDictionary Items
		{
			get { return _objects; }
		}

		public List<ILink> IgnoredLinks
		{
			get { return _ignoredLinks; }
		}

		public Dictionary<ILink, List<ILink>> IgnoredLinksMap
		{
			get { return _ignoredLinksMap; }
		}

		private Dictionary<object, object> _objects;
		private Dictionary<NodeItem, INode> _nodes;
		private NodeCollection _orderedNodes;
		private Dictionary<LinkItem, ILink> _links;
		private LinkCollection _orderedLinks;
		private List<IFactoryObject> _pendingCreation;
		private List<ILink> _ignoredLinks;
		private Dictionary<ILink, List<ILink>> _ignoredLinksMap;
	}
}
