using System.Collections.Generic;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a collection of graph nodes.
	/// </summary>
	[Access(AccessType.Public)]
	internal class NodeCollection : List<INode>
	{
		/// <summary>
		/// Initializes a new instance of the NodeCollection class.
		/// </summary>
		public NodeCollection()
			: base()
		{ }

		/// <summary>
		/// Initializes a new instance of the NodeCollection class.
		/// </summary>
		public NodeCollection(IEnumerable<INode> collection)
			: base(collection)
		{ }

		/// <summary>
		/// Initializes a new instance of the NodeCollection class.
		/// </summary>
		public NodeCollection(int capacity)
			: base(capacity)
		{ }

		/// <summary>
		/// Returns a copy of the collection.
		/// </summary>
		public NodeCollection Clone()
		{
			// Shallow copy: the new list holds the same node references. Adding or removing items
			// affects only the copy, while changes to the nodes show through both.
			return (new NodeCollection(this));
		}
	}

	/// <summary>
	/// Represents a collection of links between the graph nodes.
	/// </summary>
	[Access(AccessType.Public)]
	internal class LinkCollection : List<ILink>
	{
		/// <summary>
		/// Initializes a new instance of the LinkCollection class.
		/// </summary>
		public LinkCollection()
			: base()
		{ }

		/// <summary>
		/// Initializes a new instance of the LinkCollection class.
		/// </summary>
		public LinkCollection(IEnumerable<ILink> collection)
			: base(collection)
		{ }

		/// <summary>
		/// Initializes a new instance of the LinkCollection class.
		/// </summary>
		public LinkCollection(int capacity)
			: base(capacity)
		{ }

		/// <summary>
		/// Returns a copy of the collection.
		/// </summary>
		public LinkCollection Clone()
		{
			// Shallow copy, as in NodeCollection.Clone: the links themselves are shared, and only
			// list membership is independent.
			return (new LinkCollection(this));
		}
	}
}
