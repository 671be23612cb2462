/*
 * Buckets QNR items into square grid cells of cellSize units, keyed by packed cell coordinates, so
 * area queries, overlap searches and hit tests only visit nearby cells. Items spanning more than
 * maxSpan cells on an axis go to largeItems instead, and every query scans that set one item at a
 * time. Add and Remove both derive cells from an item's Bounds, so the bounds should not change
 * while the item is indexed. Results are gathered into hash sets, so an item found in several
 * cells appears once.
 */
using System.Collections.Generic;
using System.Globalization;

namespace A
{
	internal class SpatialIndex
	{
		private struct GridPoint
		{
			public static readonly SpatialIndex.GridPoint Empty;

			private int x;

			private int y;

			public int X
			{
				get
				{
					return this.x;
				}
				set
				{
					this.x = value;
				}
			}

			public int Y
			{
				get
				{
					return this.y;
				}
				set
				{
					this.y = value;
				}
			}

			public bool IsEmpty
			{
				get
				{
					return this.X == 0 && this.Y == 0;
				}
			}

			public GridPoint(int x, int y)
			{
				this.x = x;
				this.y = y;
			}

			public override bool Equals(object obj)
			{
				if (!(obj is SpatialIndex.GridPoint))
				{
					return false;
				}
				SpatialIndex.GridPoint other = (SpatialIndex.GridPoint)obj;
				return other.X == this.X && other.Y == this.Y;
			}

			public override int GetHashCode()
			{
				return this.X ^ this.Y;
			}

			public override string ToString()
			{
				return string.Concat(
					LKR.U(35016),
					this.X.ToString(CultureInfo.CurrentCulture),
					LKR.U(35023),
					this.Y.ToString(CultureInfo.CurrentCulture),
					LKR.U(17277));
			}

			public static bool operator ==(SpatialIndex.GridPoint left, SpatialIndex.GridPoint right)
			{
				return left.X == right.X && left.Y == right.Y;
			}

			public static bool operator !=(SpatialIndex.GridPoint left, SpatialIndex.GridPoint right)
			{
				return !(left == right);
			}
		}

		private class Cell
		{
			private HashSet<QNR> items;

			public IEnumerable<QNR> Data
			{
				get
				{
					return this.items;
				}
			}

			public Cell()
			{
				this.items = new HashSet<QNR>();
			}

			public void Add(QNR item)
			{
				this.items.Add(item);
			}

			public void Remove(QNR item)
			{
				this.items.Remove(item);
			}
		}

		/// <summary>
		/// Keyed by GetKey of cell column and row. Cells are created on demand and only Clear
		/// removes them.
		/// </summary>
		private Dictionary<long, SpatialIndex.Cell> cells;

		private HashSet<QNR> largeItems;

		private int cellSize;

		/// <summary>
		/// The largest difference between an item's first and last cell index on either axis before
		/// it is stored in largeItems instead of the grid.
		/// </summary>
		private int maxSpan;

		public SpatialIndex(int cellSize)
		{
			this.cellSize = cellSize;
			this.maxSpan = 5;
			this.cells = new Dictionary<long, SpatialIndex.Cell>();
			this.largeItems = new HashSet<QNR>();
		}

		public IEnumerable<QNR> GetOverlapping(QNR item)
		{
			HashSet<QNR> hashSet = new HashSet<QNR>();
			foreach (SpatialIndex.Cell cell in this.GetCells(item.Bounds))
			{
				foreach (QNR other in cell.Data)
				{
					if (other != item)
					{
						hashSet.Add(other);
					}
				}
			}
			// Large items sit in no cell, so each one is tested against the item's bounds with DQ
			// directly.
			foreach (QNR other in this.largeItems)
			{
				if (other != item)
				{
					NNR bounds = other.Bounds;
					if (bounds.DQ(item.Bounds))
					{
						hashSet.Add(other);
					}
				}
			}
			return hashSet;
		}

		public IEnumerable<QNR> Query(NNR bounds)
		{
			HashSet<QNR> hashSet = new HashSet<QNR>();
			foreach (SpatialIndex.Cell cell in this.GetCells(bounds))
			{
				hashSet.UnionWith(cell.Data);
			}
			foreach (QNR item in this.largeItems)
			{
				if (item.Bounds.DQ(bounds))
				{
					hashSet.Add(item);
				}
			}
			return hashSet;
		}

		public void Clear()
		{
			this.cells.Clear();
			this.largeItems.Clear();
		}

		public QNR HitTest(int x, int y)
		{
			// With cellSize 10, point (25, 7) looks only in cell (2, 0), then falls back to the
			// large items.
			SpatialIndex.Cell cell = this.GetOrCreateCell(x / this.cellSize, y / this.cellSize);
			if (cell == null)
			{
				return null;
			}
			foreach (QNR item in cell.Data)
			{
				if (item.V(x, y))
				{
					return item;
				}
			}
			foreach (QNR item in this.largeItems)
			{
				if (item.Bounds.QQ(x, y))
				{
					return item;
				}
			}
			return null;
		}

		public void Add(QNR item)
		{
			int left = item.Bounds.Left / this.cellSize;
			int top = item.Bounds.Top / this.cellSize;
			// Subtracting 1 makes the right and bottom edges exclusive: with cellSize 10, a bounds
			// from 0 to 20 covers cells 0 and 1, not 2.
			int right = (item.Bounds.Right - 1) / this.cellSize;
			int bottom = (item.Bounds.Bottom - 1) / this.cellSize;
			// With maxSpan 5, an item covering up to 6 cells per axis stays in the grid, and a
			// wider one goes only to largeItems.
			if (right - left > this.maxSpan || bottom - top > this.maxSpan)
			{
				this.largeItems.Add(item);
				return;
			}
			for (int i = left; i <= right; i++)
			{
				for (int j = top; j <= bottom; j++)
				{
					this.GetOrCreateCell(i, j).Add(item);
				}
			}
		}

		public void Remove(QNR item)
		{
			// A large item is held only in largeItems, so removing it there finishes the job.
			if (this.largeItems.Remove(item))
			{
				return;
			}
			int left = item.Bounds.Left / this.cellSize;
			int top = item.Bounds.Top / this.cellSize;
			// Right and Bottom are used without subtracting 1, so this can visit one more column
			// or row than Add did. Removing an absent item from a cell changes nothing.
			int right = item.Bounds.Right / this.cellSize;
			int bottom = item.Bounds.Bottom / this.cellSize;
			for (int i = left; i <= right; i++)
			{
				for (int j = top; j <= bottom; j++)
				{
					this.GetOrCreateCell(i, j).Remove(item);
				}
			}
		}

		public IEnumerable<QNR> GetAll()
		{
			HashSet<QNR> hashSet = new HashSet<QNR>();
			foreach (SpatialIndex.Cell cell in this.cells.Values)
			{
				hashSet.UnionWith(cell.Data);
			}
			hashSet.UnionWith(this.largeItems);
			return hashSet;
		}

		/// <summary>
		/// Yields only cells that already exist over the inclusive index range, so unlike
		/// GetOrCreateCell it adds no cells.
		/// </summary>
		private IEnumerable<SpatialIndex.Cell> GetCells(NNR bounds)
		{
			int left = bounds.Left / this.cellSize;
			int top = bounds.Top / this.cellSize;
			int right = bounds.Right / this.cellSize;
			int bottom = bounds.Bottom / this.cellSize;
			for (int i = left; i <= right; i++)
			{
				for (int j = top; j <= bottom; j++)
				{
					SpatialIndex.Cell cell = this.FindCell(i, j);
					if (cell != null)
					{
						yield return cell;
					}
				}
			}
		}

		private static long GetKey(int x, int y)
		{
			// x fills the high 32 bits and y the low 32 bits, cast to uint so its sign does not
			// spill over; (1, -1) gives 0x1FFFFFFFF.
			return ((long)x << 32) | (uint)y;
		}

		private SpatialIndex.Cell FindCell(int x, int y)
		{
			long key = SpatialIndex.GetKey(x, y);
			if (!this.cells.ContainsKey(key))
			{
				return null;
			}
			return this.cells[key];
		}

		private SpatialIndex.Cell GetOrCreateCell(int x, int y)
		{
			long key = SpatialIndex.GetKey(x, y);
			if (!this.cells.ContainsKey(key))
			{
				SpatialIndex.Cell cell = new SpatialIndex.Cell();
				this.cells[key] = cell;
				return cell;
			}
			return this.cells[key];
		}
	}
}
