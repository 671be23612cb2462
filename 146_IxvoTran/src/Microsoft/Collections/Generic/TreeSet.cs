namespace Microsoft.Collections.Generic
{
	/// <summary>
	/// The values start at 1, so the default value 0 is none of these kinds.
	/// </summary>
	enum TreeRotation
	{
		LeftRotation = 1,
		RightRotation = 2,
		RightLeftRotation = 3,
		LeftRightRotation = 4,
	}

	delegate bool TreeWalkAction<T>(TreeSet<T>.Node node);
}

namespace Microsoft.Collections.Generic
{
	/// <summary>
	/// A sorted set kept as a red-black tree; the set itself is the framework's SortedSet.
	/// </summary>
	class TreeSet<T> : System.Collections.Generic.SortedSet<T>
	{
		public TreeSet()
		{
		}

		public TreeSet(System.Collections.Generic.IComparer<T> comparer)
			: base(comparer)
		{
		}

		/// <summary>
		/// A node of the tree as a walk over it sees it.
		/// </summary>
		internal class Node
		{
			public T Item;
			public Node Left;
			public Node Right;
			public bool IsRed;

			public Node(T item)
			{
				Item = item;
				IsRed = true;
			}
		}
	}
}
