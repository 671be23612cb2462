using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The tiles next to a tile of the routing grid, or the leaf tiles along the outer sides of
	/// a subdivided tile, one list per side. Written from its caller (Tile).
	/// </summary>
	class TileAdjacency
	{
		/// <summary>Creates empty lists for the four sides.</summary>
		public TileAdjacency()
		{
		}

		/// <summary>Creates lists holding the tile on each of the four sides.</summary>
		public TileAdjacency(Tile tile)
		{
			left.Add(tile);
			top.Add(tile);
			right.Add(tile);
			bottom.Add(tile);
		}

		/// <summary>Returns the tiles of all four sides.</summary>
		public IEnumerable<Tile> GetAll()
		{
			foreach (Tile tile in left)
				yield return tile;
			foreach (Tile tile in top)
				yield return tile;
			foreach (Tile tile in right)
				yield return tile;
			foreach (Tile tile in bottom)
				yield return tile;
		}

		/// <summary>The tiles on the left side.</summary>
		public List<Tile> left = new List<Tile>();

		/// <summary>The tiles on the top side.</summary>
		public List<Tile> top = new List<Tile>();

		/// <summary>The tiles on the right side.</summary>
		public List<Tile> right = new List<Tile>();

		/// <summary>The tiles on the bottom side.</summary>
		public List<Tile> bottom = new List<Tile>();
	}
}
