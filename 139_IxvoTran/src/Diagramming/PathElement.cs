using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Encapsulates an A* Search path element. 
	/// </summary>
	internal class PathElement : IComparable
	{
		//the current cost of the path from start to here
		internal double G;

		//the estimated cost from here to destination.
		internal double H;

		//current cost + estimated cost = total estimated cost of 
		//path from start to destination
		internal double F;
		/// <summary>
		/// Starts true in the constructor, so every new element begins in the open list.
		/// </summary>
		internal bool open;		//is this node in the open or closed list?
		internal Tile tile;
		internal PathElement Parent;
		internal List<PathElement> Children = new List<PathElement>();

		/// <summary>
		/// Creates a default A* path element
		/// </summary>
		/// <param name="tile"></param>
		public PathElement(Tile tile)
		{
			this.tile = tile;
			this.open = true;
			this.Parent = null;
		}

		/// <summary>
		/// Comparison function used when sorting and comparing path elements.
		/// Elements are sorted by their estimated total cost. Ties are broken
		/// by preferring tiles closer to the left, then closer to the top.
		/// </summary>
		/// <param name="obj">the object to compare this to</param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			if (obj == null)
				return 1;
			// A non-null object of another type throws instead of getting an order.
			if (!(obj is PathElement))
				throw new ArgumentException("'obj' must be a PathElement instance.", "obj");
			PathElement e = obj as PathElement;
			// The same instance compares equal before any cost test.
			if (this == e)
				return 0;
			// Lower F sorts first, so a min-heap pops the cheapest estimate. Equal F falls through
			// to the left-then-top tie-break, which keeps the order deterministic.
			if (F > e.F)
				return 1;
			else if (F < e.F)
				return -1;
            // prefer a path which is closer to the left
            if (tile.DRect.Left > e.tile.DRect.Left)
                return 1;
            else if (tile.DRect.Left < e.tile.DRect.Left)
                return -1;
            // prefer a path which is closer to the top
            if (tile.DRect.Top > e.tile.DRect.Top)
                return 1;
            else if (tile.DRect.Top < e.tile.DRect.Top)
                return -1;
            // Equal F and equal top-left corner count as equal even when the tiles differ.
            return 0;
		}
	}
}
