using System;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a single grid tile in the path finding algorithm.
	/// </summary>
	class PathElement: IComparable
	{
		/// <summary>
		/// A tile may belong to only one PathElement; equality in CompareTo is by reference, so two
		/// elements for the same tile are distinct entries.
		/// </summary>
		internal Tile tile;
		internal double F;				// The sum of G and H
		internal double G;				// The cost of the path from the starting point
		internal double H;				// The heuristic, estimation of the path from this tile to the goal
		internal bool open; 			// Indicates if the tile is still open
		internal PathElement Parent;	// The parent tile
		internal System.Collections.Generic.List<PathElement> Children
			= new System.Collections.Generic.List<PathElement>();	// children tiles

        /// <summary>
        /// Instantiates a new instance of the PathElement class.
        /// </summary>
        /// <param name="tile">The tile which is represented by this path element</param>
		public PathElement(Tile tile)
		{
			this.tile = tile;
			this.open = true;
			this.Parent = null;
		}

        /// <summary>
        /// Compares this path element to the specified one.
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <returns>a signed number indicating the relative values of this instance and the obj parameter. 
        /// Zero if this instance and obj are equal, a negative integer if this instance is less than obj, 
        /// or a positive integer if this instance is greater than obj. </returns>
		public int CompareTo(object obj)
		{
			if (obj == null)
				return 1;

			// Null sorts below every element, while any non-PathElement argument throws.
			if (!(obj is PathElement))
				throw new ArgumentException("'obj' must be a PathElement instance.", "obj");

			PathElement p = obj as PathElement;

			if (this == p)
				return 0;

			// Ordering is by F first, then tile left, then tile top, so ties in cost break
			// deterministically by grid position instead of by insertion order.
			if (F > p.F) return 1;
			if (F < p.F) return -1;

			if (tile.DRect.Left > p.tile.DRect.Left) return 1;
			if (tile.DRect.Left < p.tile.DRect.Left) return -1;

			if (tile.DRect.Top > p.tile.DRect.Top) return 1;
			if (tile.DRect.Top < p.tile.DRect.Top) return -1;

			// Zero here means two different elements share F and tile corner, which the heap
			// tolerates.
			return 0;
		}
	}
}
