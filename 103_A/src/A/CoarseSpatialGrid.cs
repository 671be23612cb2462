using System.Collections.Generic;
using System.Globalization;

namespace A
{
    internal class CoarseSpatialGrid
    {
        /// <summary>
        /// Cells are created lazily and keyed by cell index, which is a coordinate divided by
        /// CellSize.
        /// </summary>
        private Dictionary<GridPoint, Cell> Cells { get; }

        /// <summary>
        /// Holds items too wide or tall for the grid. These items live only here, never in Cells,
        /// and every query tests them one by one.
        /// </summary>
        private HashSet<WCV> LargeItems { get; }

        private int CellSize { get; }

        private int MaxSpan { get; }

        /// <summary>
        /// cellSize must be nonzero, since every lookup divides by it; MaxSpan is fixed at 5 cell
        /// steps.
        /// </summary>
        public CoarseSpatialGrid(int cellSize)
        {
            this.CellSize = cellSize;
            this.MaxSpan = 5;
            this.Cells = new Dictionary<GridPoint, Cell>();
            this.LargeItems = new HashSet<WCV>();
        }

        /// <summary>
        /// Cell members are returned only because they share a cell with the item, with no bounds
        /// test, so callers get candidates; only large items are filtered with DQ. The set drops
        /// duplicates from items that sit in several cells.
        /// </summary>
        public IEnumerable<WCV> U(WCV item)
        {
            HashSet<WCV> result = new HashSet<WCV>();
            foreach (Cell cell in GetCells(item.Bounds))
            {
                foreach (WCV other in cell.Data)
                {
                    if (other != item)
                    {
                        result.Add(other);
                    }
                }
            }
            foreach (WCV large in this.LargeItems)
            {
                if (large != item)
                {
                    IntRectangle bounds = large.Bounds;
                    if (bounds.DQ(item.Bounds))
                    {
                        result.Add(large);
                    }
                }
            }
            return result;
        }

        public IEnumerable<WCV> O(IntRectangle area)
        {
            HashSet<WCV> result = new HashSet<WCV>();
            foreach (Cell cell in GetCells(area))
            {
                result.UnionWith(cell.Data);
            }
            foreach (WCV large in this.LargeItems)
            {
                if (large.Bounds.DQ(area))
                {
                    result.Add(large);
                }
            }
            return result;
        }

        public void I()
        {
            this.Cells.Clear();
            this.LargeItems.Clear();
        }

        /// <summary>
        /// Integer division truncates toward zero, so with CellSize 10 every x from -9 to 9 maps to
        /// column 0. This lookup creates the cell if it is absent.
        /// </summary>
        public WCV P(int x, int y)
        {
            Cell cell = this.GetOrCreateCell(x / this.CellSize, y / this.CellSize);
            if (cell is null)
            {
                return null;
            }
            IEnumerable<WCV> data = cell.Data;
            foreach (WCV item in data)
            {
                if (item.O(x, y))
                {
                    return item;
                }
            }
            // This is reached only when no cell member matched, so a cell item wins over an
            // overlapping large item.
            foreach (WCV large in this.LargeItems)
            {
                if (large.Bounds.QQ(x, y))
                {
                    return large;
                }
            }
            return null;
        }

        public void SQ(WCV item)
        {
            int left = item.Bounds.Left / this.CellSize;
            int top = item.Bounds.Top / this.CellSize;
            int right = (item.Bounds.Right - 1) / this.CellSize;
            int bottom = (item.Bounds.Bottom - 1) / this.CellSize;
            // Example with CellSize 10: Left 0 and Right 70 give columns 0 to 69 / 10 = 6, a span
            // of 6, so the item is large. Right 60 gives 59 / 10 = 5, a span of 5, so the item is
            // stored in six columns.
            if (right - left > this.MaxSpan || bottom - top > this.MaxSpan)
            {
                this.LargeItems.Add(item);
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

        public void QQ(WCV item)
        {
            // Large items are never in cells, so once one is found here there is nothing more to
            // remove.
            if (this.LargeItems.Remove(item))
            {
                return;
            }
            int left = item.Bounds.Left / this.CellSize;
            int top = item.Bounds.Top / this.CellSize;
            // Without the minus one that SQ uses, this range can reach one column or row further.
            // For example, Right 20 gives columns 0 to 2 where SQ used 0 to 1; the extra cell is
            // created empty if absent and has nothing to remove.
            int right = item.Bounds.Right / this.CellSize;
            int bottom = item.Bounds.Bottom / this.CellSize;
            for (int i = left; i <= right; i++)
            {
                for (int j = top; j <= bottom; j++)
                {
                    this.GetOrCreateCell(i, j).Remove(item);
                }
            }
        }

        public IEnumerable<WCV> O()
        {
            HashSet<WCV> result = new HashSet<WCV>();
            foreach (Cell cell in this.Cells.Values)
            {
                result.UnionWith(cell.Data);
            }
            result.UnionWith(this.LargeItems);
            return result;
        }

        /// <summary>
        /// Uses FindCell, so queries never add cells, unlike P.
        /// </summary>
        private IEnumerable<Cell> GetCells(IntRectangle area)
        {
            int left = area.Left / this.CellSize;
            int top = area.Top / this.CellSize;
            int right = area.Right / this.CellSize;
            int bottom = area.Bottom / this.CellSize;
            for (int x = left; x <= right; x++)
            {
                for (int y = top; y <= bottom; y++)
                {
                    if (this.FindCell(x, y) is Cell cell)
                    {
                        yield return cell;
                    }
                }
            }
        }

        private Cell FindCell(int x, int y)
        {
            GridPoint key = new GridPoint(x, y);
            if (!this.Cells.ContainsKey(key))
            {
                return null;
            }
            return this.Cells[key];
        }

        /// <summary>
        /// Creates and stores an empty cell on first access. It uses the same key as FindCell.
        /// </summary>
        private Cell GetOrCreateCell(int x, int y)
        {
            GridPoint key = new GridPoint(x, y);
            if (!this.Cells.ContainsKey(key))
            {
                Cell cell = new Cell();
                this.Cells[key] = cell;
                return cell;
            }
            return this.Cells[key];
        }

        private class Cell
        {
            /// <summary>
            /// Exposes the backing set as IEnumerable; adding the same item twice to one cell has
            /// no effect.
            /// </summary>
            public IEnumerable<WCV> Data => this.Items;

            private HashSet<WCV> Items { get; }

            public Cell()
            {
                this.Items = new HashSet<WCV>();
            }

            public void Add(WCV item)
            {
                this.Items.Add(item);
            }

            public void Remove(WCV item)
            {
                this.Items.Remove(item);
            }
        }

        private struct GridPoint
        {
            /// <summary>
            /// Equals the default (0, 0), which is also a real cell index.
            /// </summary>
            public static readonly GridPoint Empty;

            public override string ToString()
            {
                return AMV.K(35264) + this.X.ToString(CultureInfo.CurrentCulture) + AMV.K(35271) + this.Y.ToString(CultureInfo.CurrentCulture) + AMV.K(17496);
            }

            public override bool Equals(object obj)
            {
                if (!(obj is GridPoint))
                {
                    return false;
                }
                GridPoint other = (GridPoint)obj;
                if (other.X == this.X)
                {
                    return other.Y == this.Y;
                }
                return false;
            }

            public override int GetHashCode()
            {
                // Mirrored keys share a hash, e.g. (3, 5) and (5, 3) both give 6, and every (n, n)
                // gives 0; Equals still tells them apart.
                return this.X ^ this.Y;
            }

            public static bool operator ==(GridPoint left, GridPoint right)
            {
                if (left.X == right.X)
                {
                    return left.Y == right.Y;
                }
                return false;
            }

            public static bool operator !=(GridPoint left, GridPoint right)
            {
                return !(left == right);
            }

            public bool IsEmpty
            {
                get
                {
                    if (this.X == 0)
                    {
                        return this.Y == 0;
                    }
                    return false;
                }
            }

            public int X { get; set; }

            public int Y { get; set; }

            public GridPoint(int x, int y)
                : this()
            {
                this.X = x;
                this.Y = y;
            }
        }
    }
}
