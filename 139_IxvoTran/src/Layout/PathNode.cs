/*
 * Grid cell for the Router's A* search, holding coordinates, G/H/F costs and a parent link,
 * ordered by CompareTo so the priority queue pops the lowest F first.
 */
using System;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides method invoked for sorting PathNode instances.
	/// </summary>
	internal class PathNode : IComparable
	{
		internal int X, Y;
		internal int F, G, H;
		internal PathNode Parent;

		internal int ChildCount;
		/// <summary>
		/// Four slots, one per orthogonal neighbour, filled in order via ChildCount.
		/// </summary>
		internal PathNode[] Children = new PathNode[4];

		public PathNode(int x, int y)
		{
			X = x;
			Y = y;
			ChildCount = 0;
			Parent = null;

			for (int i = 0; i < Children.Length; i++)
				Children[i] = null;
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			if (obj == null)
				return 1;

			if (!(obj is PathNode))
				throw new ArgumentException(
					"'obj' must be a PathNode instance.", "obj");

			PathNode other = obj as PathNode;

			if (this == other)
				return 0;

			// Equal F breaks ties by X then Y, so (2,5) precedes (3,1).
			if (F > other.F) return 1;
			else if (F < other.F) return -1;
			
			if (X > other.X) return 1;
			else if (X < other.X) return -1;

			if (Y > other.Y) return 1;
			else if (Y < other.Y) return -1;

			return 0;
		}

		#endregion
	}
}
