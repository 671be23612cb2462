/*
 * Indexes rectangular regions in a grid of square leaves, each leafSize by leafSize, so lookups
 * only touch the leaves a rectangle covers. AddRegion files a region into every leaf its bounds
 * overlap, or into one shared set when it spans too many leaves, and RemoveRegion takes it back
 * out. Queries gather candidates from the covered leaves and test the large set by exact
 * intersection or containment, using hash sets so that a region filed in several leaves comes back
 * once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	internal class SpatialTree
	{
		/// <summary>
		/// Bucket for one leaf; a region that spans several leaves is held by each of their
		/// buckets.
		/// </summary>
		class Cell
		{
			HashSet<PlainRegion> _regions;

			public Cell()
			{
				_regions = new HashSet<PlainRegion>();
			}

			public void AddRegion(PlainRegion r)
			{
				_regions.Add(r);
			}

			public void RemoveRegion(PlainRegion r)
			{
				_regions.Remove(r);
			}

			public IEnumerable<PlainRegion> Data
			{
				get { return _regions; }
			}
		}

		/// <summary>
		/// Keyed by the leaf's (x, y).
		/// </summary>
		Dictionary<Point, Cell> _cells;
		/// <summary>
		/// Regions spanning more than _maxSpatialSubdivision + 1 leaves on either axis are kept out
		/// of the grid, and every query scans this set linearly.
		/// </summary>
		HashSet<PlainRegion> _largeRegions;

		int _leafSize;
		int _maxSpatialSubdivision;

		public SpatialTree(int leafSize)
		{
			_leafSize = leafSize;
			_maxSpatialSubdivision = 5;
			_cells = new Dictionary<Point, Cell>();
			_largeRegions = new HashSet<PlainRegion>();
		}

		public IEnumerable<PlainRegion> Neigbors(PlainRegion region)
		{
			HashSet<PlainRegion> result = new HashSet<PlainRegion>();

			// Leaf candidates are taken without an intersection test, so any region that shares a
			// leaf with the given one counts as a neighbor.
			foreach (var cell in getCells(region.Bounds))
			{
				foreach (var r in cell.Data)
				{
					if (r != region)
						result.Add(r);
				}
			}

			foreach (var r in _largeRegions)
			{
				if (r == region)
					continue;

				if (r.Bounds.IntersectsWith(region.Bounds))
					result.Add(r);
			}

			return result;
		}

		public IEnumerable<PlainRegion> GetRegions(Rectangle rect)
		{
			HashSet<PlainRegion> result = new HashSet<PlainRegion>();

			foreach (var cell in getCells(rect))
			{
				result.UnionWith(cell.Data);
			}

			foreach (var r in _largeRegions)
			{
				if (r.Bounds.IntersectsWith(rect))
				{
					result.Add(r);
				}
			}

			return result;
		}

		public void Clear()
		{
			_cells.Clear();
			_largeRegions.Clear();
		}

		public PlainRegion GetRegion(int column, int row)
		{
			// Only the leaf that holds the point is consulted: with leafSize 10, point (27, 43)
			// maps to leaf (2, 4). The first region in that leaf containing the point wins, and
			// large regions are checked after.
			Cell cell = getOrCreateCell(column / _leafSize, row / _leafSize);

			if (cell == null)
				return null;

			foreach (var r in cell.Data)
			{
				if (r.Contains(column, row))
					return r;
			}

			foreach (var r in _largeRegions)
			{
				if (r.Bounds.Contains(column, row))
					return r;
			}

			return null;
		}

		IEnumerable<Cell> getCells(Rectangle a)
		{
			int left = a.Left / _leafSize;
			int top = a.Top / _leafSize;
			int right = a.Right / _leafSize;
			int bottom = a.Bottom / _leafSize;

			for (int x = left; x <= right; x++)
				for (int y = top; y <= bottom; y++)
				{
					Cell c = getExistingCell(x, y);

					if (c != null)
						yield return c;
				}
		}

		Cell getExistingCell(int x, int y)
		{
			Point z = new Point(x, y);

			if (!_cells.ContainsKey(z))
				return null;

			return _cells[z];
		}

		Cell getOrCreateCell(int x, int y)
		{
			Point z = new Point(x, y);

			if (!_cells.ContainsKey(z))
			{
				Cell result = new Cell();
				_cells[z] = result;

				return result;
			}

			return _cells[z];
		}

		/// <summary>
		/// Checks if the bounding rectangle of the region intersects
		/// any of the leaves of the spatial grid and adds the given object.
		/// </summary>
		public void AddRegion(PlainRegion r)
		{
			int left = r.Bounds.Left / _leafSize;
			int top = r.Bounds.Top / _leafSize;
			// Right and Bottom are exclusive, so one is subtracted to find the last covered leaf:
			// with leafSize 10, bounds at X 0 with width 60 give right = 59 / 10 = 5, which is six
			// leaf columns.
			int right = (r.Bounds.Right - 1) / _leafSize;
			int bottom = (r.Bounds.Bottom - 1) / _leafSize;

			// A span difference above 5 means more than six leaves on that axis: width 70 from X 0
			// gives 69 / 10 = 6, so the region goes to the large set instead of the grid.
			if (right - left > _maxSpatialSubdivision || bottom - top > _maxSpatialSubdivision)
			{
				_largeRegions.Add(r);
				return;
			}

			for (int x = left; x <= right; x++)
				for (int y = top; y <= bottom; y++)
				{
					var cell = getOrCreateCell(x, y);
					cell.AddRegion(r);
				}
		}

		/// <summary>
		/// Removes the given data from all spatial grid leaves
		/// whose boundary intersects the objects boundaries.
		/// </summary>
		public void RemoveRegion(PlainRegion r)
		{
			// A region is stored either in the large set or in the grid, so a successful removal
			// here ends the work.
			if (_largeRegions.Remove(r))
			{
				return;
			}

			int left = r.Bounds.Left / _leafSize;
			int top = r.Bounds.Top / _leafSize;
			int right = r.Bounds.Right / _leafSize;
			int bottom = r.Bounds.Bottom / _leafSize;

			for (int x = left; x <= right; x++)
				for (int y = top; y <= bottom; y++)
				{
					var cell = getOrCreateCell(x, y);
					cell.RemoveRegion(r);
				}
		}

		public IEnumerable<PlainRegion> GetRegions()
		{
			HashSet<PlainRegion> uniqueRegions = new HashSet<PlainRegion>();

			foreach (Cell i in _cells.Values)
			{
				uniqueRegions.UnionWith(i.Data);
			}

			uniqueRegions.UnionWith(_largeRegions);

			return uniqueRegions;
		}
	}
}
