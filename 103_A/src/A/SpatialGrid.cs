/*
 * Indexes BandRegion items in a grid of square cells so that neighbor, rectangle and point queries
 * scan only nearby cells. Add turns an item's bounds into a column and row range by integer
 * division by cellSize and stores the item in every cell of that range. Items spanning too many
 * cells go to largeItems instead, which each query scans in full. Cells are created on demand, and
 * queries merge into a HashSet so an item stored in several cells comes back once.
 */
namespace A {
	using System.Collections.Generic;
	using System.Globalization;

	internal class SpatialGrid {
		private Dictionary<CellKey, Cell> cells;
		/// <summary>
		/// Items here are never placed in any cell.
		/// </summary>
		private HashSet<A.BandRegion> largeItems;
		/// <summary>
		/// maxCellSpan is the largest allowed difference between last and first column or row, so 5
		/// allows at most 6 cells per axis.
		/// </summary>
		private int cellSize, maxCellSpan;
		public SpatialGrid(int cellSize) {
			this.cellSize = cellSize;
			maxCellSpan = 5;
			this.cells = new Dictionary<CellKey, Cell>();
			largeItems = new HashSet<BandRegion>();
		}
		/// <summary>
		/// Returns the other items sharing a cell with item, plus large items whose Bounds pass JA
		/// against item's bounds. The reference check skips item itself even when another item
		/// compares equal to it.
		/// </summary>
		public IEnumerable<A.BandRegion> GetNeighbors(A.BandRegion item) {
			HashSet<BandRegion> result = new HashSet<BandRegion>();
			// Cells are keyed by column and row, so each cell has its own Cell. Cell contents are
			// candidates only; they are not tested against the bounds.
			foreach (Cell cell in GetCells(item.Bounds)) {
				foreach (BandRegion other in cell.Data) {
					if (!ReferenceEquals(other, item)) {
						result.Add(other);
					}
				}
			}
			foreach (BandRegion element in largeItems) {
				if (!ReferenceEquals(element, item)) {
					var bounds = element.Bounds;
					if (bounds.JA(item.Bounds)) {
						result.Add(element);
					}
				}
			}
			return result;
		}
		public IEnumerable<A.BandRegion> GetItems(LGZ rect) {
			HashSet<BandRegion> result = new HashSet<BandRegion>();
			foreach (Cell cell in GetCells(rect)) {
				result.UnionWith(cell.Data);
			}
			foreach (BandRegion element in largeItems) {
				if (element.Bounds.JA(rect)) {
					result.Add(element);
				}
			}
			return result;
		}
		public void Clear() {
			cells.Clear();
			largeItems.Clear();
		}
		/// <summary>
		/// Looks only at the cell holding the point, testing its items with K and then large items
		/// with AA. The first match wins, in hash-set order when several match.
		/// </summary>
		public A.BandRegion HitTest(int x, int y) {
			Cell cell = GetOrCreateCell(x / cellSize, y / cellSize);
			if (cell == null) {
				return null;
			}
			foreach (var candidate in cell.Data) {
				BandRegion item = candidate;
				if (item.K(x, y)) {
					return item;
				}
			}
			foreach (BandRegion element in this.largeItems) {
				if (element.Bounds.AA(x, y)) {
					return element;
				}
			}
			return null;
		}
		public void Add(BandRegion item) {
			int left, top, right, bottom, column;
			left = item.Bounds.Left / cellSize;
			top = item.Bounds.Top / cellSize;
			// Right and Bottom are treated as exclusive: with cellSize 10, Left 0 and Right 20,
			// right is 19 / 10 = 1, so the item fills columns 0 and 1 only.
			right = (item.Bounds.Right - 1) / cellSize;
			bottom = (item.Bounds.Bottom - 1) / cellSize;
			// Width 70 from 0 gives columns 0 to 6, a span of 6 > 5, so the item goes to
			// largeItems; width 60 gives span 5 and stays in the grid.
			if (right - left > maxCellSpan || bottom - top > maxCellSpan) {
				largeItems.Add(item);
				return;
			}
			for (column = left; column <= right; column++) {
				for (var row = top; row <= bottom; row++) {
					GetOrCreateCell(column, row).Add(item);
				}
			}
		}
		public void Remove(BandRegion item) {
			// The range is recomputed from the current Bounds, which must match those at Add time
			// for the item to leave its cells.
			if (largeItems.Remove(item)) {
				return;
			}
			int left, top, right, bottom, column, row;
			left = item.Bounds.Left / cellSize;
			top = item.Bounds.Top / cellSize;
			right = item.Bounds.Right / cellSize;
			bottom = item.Bounds.Bottom / cellSize;
			for (column = left; column <= right; column++) {
				for (row = top; row <= bottom; row++) {
					GetOrCreateCell(column, row).Remove(item);
				}
			}
		}
		public IEnumerable<BandRegion> GetAllItems() {
			HashSet<BandRegion> result = new HashSet<BandRegion>();
			foreach (Cell cell in cells.Values) {
				result.UnionWith(cell.Data);
			}
			result.UnionWith(largeItems);
			return result;
		}
		/// <summary>
		/// FindCell is used rather than GetOrCreateCell, so querying an empty area adds no entries
		/// to cells.
		/// </summary>
		private IEnumerable<Cell> GetCells(LGZ rect) {
			int left, top, right, bottom, column, row;
			left = rect.Left / cellSize;
			top = rect.Top / cellSize;
			right = rect.Right / cellSize;
			bottom = rect.Bottom / cellSize;
			for (column = left; column <= right; column++) {
				for (row = top; row <= bottom; row++) {
					Cell cell;
					cell = FindCell(column, row);
					if (cell != null) {
						yield return cell;
					}
				}
			}
		}
		private Cell FindCell(int column, int row) {
			CellKey key = new CellKey(column, row);
			if (!this.cells.ContainsKey(key)) {
				return null;
			}
			return this.cells[key];
		}
		private Cell GetOrCreateCell(int column, int row) {
			CellKey key = new CellKey(column, row);
			if (!this.cells.ContainsKey(key)) {
				Cell cell = new Cell();
				this.cells[key] = cell;
				return cell;
			}
			return this.cells[key];
		}
		private class Cell {
			private HashSet<A.BandRegion> items;
			public Cell() {
				items = new HashSet<BandRegion>();
			}
			public void Add(A.BandRegion item) {
				this.items.Add(item);
			}
			public void Remove(A.BandRegion item) {
				this.items.Remove(item);
			}
			/// <summary>
			/// The live set is returned, not a copy.
			/// </summary>
			public IEnumerable<A.BandRegion> Data {
				get {
					return items;
				}
			}
		}
		private struct CellKey {
			private int x, y;
			public CellKey(int x, int y) {
				this.x = x;
				this.y = y;
			}
			public static readonly CellKey Empty = new CellKey();
			public override bool Equals(object obj) {
				if (!(obj is CellKey)) {
					return false;
				}
				var other = (CellKey) obj;
				if (other.X != X) {
					return false;
				}
				return other.Y == Y;
			}
			public override int GetHashCode() {
				return X ^ Y;
			}
			public override string ToString() {
				return ERZ.U(44217) + X.ToString(CultureInfo.CurrentCulture) + ERZ.U(44224) + Y.ToString(CultureInfo.CurrentCulture) + ERZ.U(20429);
			}
			public static bool operator ==(CellKey left, CellKey right) {
				if (left.X != right.X) {
					return false;
				}
				return left.Y == right.Y;
			}
			public static bool operator !=(CellKey left, CellKey right) {
				return !(left == right);
			}
			public bool IsEmpty {
				get {
					if (X != 0) {
						return false;
					}
					return Y == 0;
				}
			}
			public int X {
				get {
					return x;
				}
				set {
					x = value;
				}
			}
			public int Y {
				get {
					return y;
				}
				set {
					y = value;
				}
			}
		}
	}
}
