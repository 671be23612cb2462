/*
 * Indexes CellRegion objects by area so that lookups touch only nearby regions. The sheet is cut
 * into square buckets of bucketSize cells, keyed by bucket column and row. Add puts a region into
 * every bucket its bounds cover, or, when it would span more than maxBucketSpan + 1 buckets on
 * either axis, into a separate largeItems set that every query scans in full. Queries gather
 * candidates from the buckets under the requested range plus matching large items into a HashSet,
 * which removes duplicates of regions held in several buckets. Buckets are created on demand and
 * stay in the dictionary until Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class SpatialIndex
    {
        /// <summary>
        /// Holds the regions touching one bucket; because it is a HashSet, adding a region twice
        /// keeps one copy.
        /// </summary>
        private class Bucket
        {
            private System.Collections.Generic.HashSet<CellRegion> items;

            public Bucket()
            {
                items = new System.Collections.Generic.HashSet<CellRegion>();
            }

            public void Add(CellRegion item)
            {
                items.Add(item);
            }

            public void Remove(CellRegion item)
            {
                _ = items.Remove(item);
            }

            public System.Collections.Generic.IEnumerable<CellRegion> Data => items;
        }

        /// <summary>
        /// Bucket coordinates used as the dictionary key. Equality compares both coordinates, but
        /// the hash is X XOR Y, so points such as (1,2) and (2,1) share a hash and are told apart
        /// only by Equals.
        /// </summary>
        private struct GridPoint
        {
            /// <summary>
            /// Left at its default value, so it is (0,0) and IsEmpty is true for it.
            /// </summary>
            public static readonly GridPoint Empty;

            private int x;

            private int y;

            public int X
            {
                get
                {
                    return x;
                }
                set
                {
                    x = value;
                }
            }

            public int Y
            {
                get
                {
                    return y;
                }
                set
                {
                    y = value;
                }
            }

            public GridPoint(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is GridPoint))
                {
                    return false;
                }
                GridPoint point = (GridPoint)obj;
                if (point.X == X)
                {
                    return point.Y == Y;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return X ^ Y;
            }

            /// <summary>
            /// Joins X and Y, formatted with the current culture, between three strings from
            /// StringTable.
            /// </summary>
            public override string ToString()
            {
                string[] values = new string[5]
                {
                    StringTable.Get(35016),
                    X.ToString(CultureInfo.CurrentCulture),
                    StringTable.Get(35023),
                    Y.ToString(CultureInfo.CurrentCulture),
                    StringTable.Get(17277)
                };
                return string.Concat(values);
            }

            public static bool operator ==(GridPoint first, GridPoint second)
            {
                if (first.X == second.X)
                {
                    return first.Y == second.Y;
                }
                return false;
            }

            public static bool operator !=(GridPoint first, GridPoint second)
            {
                return !(first == second);
            }

            public bool IsEmpty
            {
                get
                {
                    if (X == 0)
                    {
                        return Y == 0;
                    }
                    return false;
                }
            }
        }

        private System.Collections.Generic.Dictionary<GridPoint, Bucket> buckets;

        private System.Collections.Generic.HashSet<CellRegion> largeItems;

        /// <summary>
        /// Width and height, in cells, of each bucket. Column and row indexes are divided by it to
        /// find a bucket, so it must be non-zero.
        /// </summary>
        private int bucketSize;

        /// <summary>
        /// Largest allowed difference between first and last bucket index on either axis. With 5, a
        /// region may cover at most six buckets per axis before it is kept in largeItems.
        /// </summary>
        private int maxBucketSpan;

        public SpatialIndex(int bucketSize)
        {
            this.bucketSize = bucketSize;
            maxBucketSpan = 5;
            buckets = new System.Collections.Generic.Dictionary<GridPoint, Bucket>();
            largeItems = new System.Collections.Generic.HashSet<CellRegion>();
        }

        /// <summary>
        /// Bucket candidates are added as soon as they share a bucket with the item's bounds,
        /// without an exact intersection test; only large items are checked with IntersectsWith.
        /// The item itself is skipped by reference, since the cast to object makes != compare
        /// references.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CellRegion> GetOverlapping(CellRegion item)
        {
            System.Collections.Generic.HashSet<CellRegion> hashSet = new System.Collections.Generic.HashSet<CellRegion>();
            using (System.Collections.Generic.IEnumerator<Bucket> enumerator = GetBuckets(item.Bounds).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    using (System.Collections.Generic.IEnumerator<CellRegion> enumerator2 = enumerator.Current.Data.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            CellRegion current = enumerator2.Current;
                            if ((object)current != item)
                            {
                                _ = hashSet.Add(current);
                            }
                        }
                    }
                }
            }
            using (System.Collections.Generic.HashSet<CellRegion>.Enumerator enumerator3 = largeItems.GetEnumerator())
            {
                while (enumerator3.MoveNext())
                {
                    CellRegion current2 = enumerator3.Current;
                    if ((object)current2 != item)
                    {
                        CellRange bounds = current2.Bounds;
                        if (bounds.IntersectsWith(item.Bounds))
                        {
                            _ = hashSet.Add(current2);
                        }
                    }
                }
            }
            return hashSet;
        }

        /// <summary>
        /// Gathers regions the same way as GetOverlapping but for a plain range, so no region is
        /// excluded and bucket contents are again taken whole.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CellRegion> GetItems(CellRange bounds)
        {
            System.Collections.Generic.HashSet<CellRegion> hashSet = new System.Collections.Generic.HashSet<CellRegion>();
            using (System.Collections.Generic.IEnumerator<Bucket> enumerator = GetBuckets(bounds).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Bucket current = enumerator.Current;
                    hashSet.UnionWith(current.Data);
                }
            }
            using (System.Collections.Generic.HashSet<CellRegion>.Enumerator enumerator2 = largeItems.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    CellRegion current2 = enumerator2.Current;
                    if (current2.Bounds.IntersectsWith(bounds))
                    {
                        _ = hashSet.Add(current2);
                    }
                }
            }
            return hashSet;
        }

        public void Clear()
        {
            buckets.Clear();
            largeItems.Clear();
        }

        /// <summary>
        /// Looks only in the bucket holding the cell, creating an empty bucket if none exists. For
        /// example, with bucketSize 10, cell (column 25, row 7) maps to bucket (2, 0). The first
        /// region whose Contains accepts the cell is returned, and large items are tested after
        /// that. HashSet order is unspecified, so when regions overlap, which one comes back is not
        /// defined.
        /// </summary>
        public CellRegion GetItemAt(int column, int row)
        {
            Bucket bucket = GetOrCreateBucket(column / bucketSize, row / bucketSize);
            if (bucket == null)
            {
                return null;
            }
            using (System.Collections.Generic.IEnumerator<CellRegion> enumerator = bucket.Data.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CellRegion current = enumerator.Current;
                    if (current.Contains(column, row))
                    {
                        return current;
                    }
                }
            }
            using (System.Collections.Generic.HashSet<CellRegion>.Enumerator enumerator2 = largeItems.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    CellRegion current2 = enumerator2.Current;
                    if (current2.Bounds.Contains(column, row))
                    {
                        return current2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Right and Bottom are treated as exclusive here, hence the minus one. With bucketSize 10,
        /// bounds from Left 0 to Right 60 give bucket columns 0 to 5, a span of 5, so the region
        /// goes into six bucket columns. Right 75 gives a last column of 7, a span of 7 &gt; 5, so
        /// the region goes into largeItems instead.
        /// </summary>
        public void Add(CellRegion item)
        {
            int num = item.Bounds.Left / bucketSize;
            int num2 = item.Bounds.Top / bucketSize;
            int num3 = (item.Bounds.Right - 1) / bucketSize;
            int num4 = (item.Bounds.Bottom - 1) / bucketSize;
            if (num3 - num > maxBucketSpan || num4 - num2 > maxBucketSpan)
            {
                largeItems.Add(item);
                return;
            }
            for (int i = num; i <= num3; i++)
            {
                for (int j = num2; j <= num4; j++)
                {
                    GetOrCreateBucket(i, j).Add(item);
                }
            }
        }

        public void Remove(CellRegion item)
        {
            // A region stored as large sits in no bucket, so removing it from largeItems is
            // enough.
            if (largeItems.Remove(item))
            {
                return;
            }
            // Bounds are divided without subtracting one, so the loop covers every bucket Add used
            // and possibly one more column and row. Removing from a bucket that lacks the region
            // does nothing, and any missing bucket visited is created empty.
            int num = item.Bounds.Left / bucketSize;
            int num2 = item.Bounds.Top / bucketSize;
            int num3 = item.Bounds.Right / bucketSize;
            int num4 = item.Bounds.Bottom / bucketSize;
            for (int i = num; i <= num3; i++)
            {
                for (int j = num2; j <= num4; j++)
                {
                    GetOrCreateBucket(i, j).Remove(item);
                }
            }
        }

        /// <summary>
        /// Union of every bucket and every large item, deduplicated by the HashSet.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CellRegion> GetAllItems()
        {
            System.Collections.Generic.HashSet<CellRegion> hashSet = new System.Collections.Generic.HashSet<CellRegion>();
            using (System.Collections.Generic.Dictionary<GridPoint, Bucket>.ValueCollection.Enumerator enumerator = buckets.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Bucket current = enumerator.Current;
                    hashSet.UnionWith(current.Data);
                }
            }
            hashSet.UnionWith(largeItems);
            return hashSet;
        }

        /// <summary>
        /// Covers every bucket index between the range's corners inclusive but yields only buckets
        /// that already exist. For example, Left 5 to Right 20 with bucketSize 10 covers bucket
        /// columns 0 to 2. As an iterator, it runs lazily while callers enumerate.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Bucket> GetBuckets(CellRange bounds)
        {
            int left = bounds.Left / bucketSize;
            int top = bounds.Top / bucketSize;
            int right = bounds.Right / bucketSize;
            int bottom = bounds.Bottom / bucketSize;
            for (int i = left; i <= right; i++)
            {
                for (int j = top; j <= bottom; j++)
                {
                    Bucket bucket = FindBucket(i, j);
                    if (bucket != null)
                    {
                        yield return bucket;
                    }
                }
            }
        }

        /// <summary>
        /// Lookup that never creates, so queries do not add buckets to the dictionary.
        /// </summary>
        private Bucket FindBucket(int column, int row)
        {
            GridPoint key = new GridPoint(column, row);
            if (!buckets.ContainsKey(key))
            {
                return null;
            }
            return buckets[key];
        }

        /// <summary>
        /// Inserts an empty bucket for a missing key, so callers always get a non-null bucket.
        /// </summary>
        private Bucket GetOrCreateBucket(int column, int row)
        {
            GridPoint key = new GridPoint(column, row);
            if (!buckets.ContainsKey(key))
            {
                Bucket bucket = new Bucket();
                buckets[key] = bucket;
                return bucket;
            }
            return buckets[key];
        }
    }
}
