using System;
using System.Windows;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using IxvoTran.Layout.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Implements a sequence of nodes connected by links.
	/// </summary>
	[Access(AccessType.Public)]
	class Path
	{
		private NodeCollection _nodes;
		private LinkCollection _links;
		private List<object> _items;

		public Path()
		{
			_nodes = new NodeCollection();
			_links = new LinkCollection();
			_items = new List<object>();
		}

		public Path(Path p)
		{
			_nodes = p._nodes.Clone();
			_links = p._links.Clone();
			_items = Utilities.Clone(p._items);
		}

		/// <summary>
		/// Returns true if the specified node belongs to the path.
		/// </summary>
		public bool Contains(INode node)
		{
			foreach(INode nd in _nodes)
				if(nd.Equals(node))
					return true;
			return false;
		}
		/// <summary>
		/// Returns true if the specified link belongs to the path.
		/// </summary>
		public bool Contains(ILink link)
		{
			foreach(ILink l in _links)
				if(l.Equals(link))
					return true;
			return false;
		}

		/// <summary>
		/// Indicates whether two given paths visit the same nodes and 
		/// links in the same order, where first element in one path
		/// can be matched to any element in the other path.
		/// </summary>
		public bool SameCycle(Path path)
		{
			// This works on a copy because the loop below rotates the list. Rotating path._items
			// itself would reorder the other path.
			List<object> other = Utilities.Clone(path._items);

			// Paths of unequal size never match. Equal counts also keep the index-by-index compare
			// in the private overload within bounds.
			if(other.Count != _items.Count)
				return false;

			// This tries each of the count rotations, moving the first item to the end after each
			// failed compare. For example, [n1, l1, n2, l2] is next tried as [l1, n2, l2, n1].
			for(int i = 0, count = other.Count; i < count; i++)
			{
                if (SameCycle(other)) 
                    return true;
				object obj = other[0];
				other.RemoveAt(0);
				other.Add(obj);
			}
			// Two empty paths also end here, since the loop never runs.
			return false;
		}

        private bool SameCycle(List<object> items)
        {
            for (int k = 0; k < items.Count; k++)
            {
                // Types are compared first, so a node and a link never count as equal at the same
                // position.
                if (items[k].GetType() != _items[k].GetType()) 
                    return false;
                if (!items[k].Equals(_items[k])) 
                    return false;
            }
            return true;
        }

		/// <summary>
		/// Gets the collection of nodes that belong to this path.
		/// </summary>
		public NodeCollection Nodes
		{
			get { return _nodes;}
		}

		/// <summary>
		/// Gets the collection of links that belong to this path.
		/// </summary>
		public LinkCollection Links
		{
			get { return _links;}
		}

		/// <summary>
		/// Gets the collection of links and nodes that
		/// belong to this path, in the order in which the
		/// path visits them.
		/// </summary>
		public List<object> Items
		{
			get { return _items;}
		}

		/// <summary>
		/// Gets the number of links in the path.
		/// </summary>
		public int Length
		{
			// A path holding a single node has length 0.
			get{ return _links.Count;}
		}

		/// <summary>
		/// Gets the total weight of all links in the path.
		/// </summary>
		public double GetWeight(bool incNodes, bool incLinks)
		{
			double w = 0;
			// Only the flagged kinds are summed. With both flags false, the result is 0.
			if(incNodes) foreach(INode nd in _nodes) w += nd.Weight;
			if(incLinks) foreach(ILink l in _links) w += l.Weight;
			return w;
		}

		internal void Add(ILink link, INode node)
		{
			// The link goes in before the node, so Items alternates node, link, node when the path
			// starts with Add(INode). SameCycle relies on this order.
			_links.Add(link);
			_items.Add(link);
			_nodes.Add(node);
			_items.Add(node);
		}

		internal void Add(INode node)
		{
			_nodes.Add(node);
			_items.Add(node);
		}
	}
}
