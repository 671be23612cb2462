using System;

namespace A
{
    /// <summary>
    /// Represents a merged block.
    /// </summary>
    class MergedRange
    {
        private int mColumn;
        private int mRow;
        private int mWidth;
        private int mHeight;

        /// <summary>
        /// Initializes new MergedRange.
        /// </summary>
        public MergedRange()
        {

        }

        /// <summary>
        /// Get the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Columns, rows and sizes of 256 or more spill into neighbouring bit ranges; this only
            // makes collisions more likely, and equality is unaffected.
            return mColumn << 24 ^ mRow << 16 ^ mWidth << 8 ^ mHeight;
        }

        /// <summary>
        /// Compares with another block for equality.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>True, if objects are equal.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is MergedRange))
                return false;

            MergedRange other = (MergedRange)obj;
            return this.mColumn == other.mColumn &&
                this.mRow == other.mRow &&
                this.mWidth == other.mWidth &&
                this.mHeight == other.mHeight;
        }

        /// <summary>
        /// Checks for inequality between two merged ranges.
        /// </summary>
        /// <param name="r1">The first range.</param>
        /// <param name="r2">The second range.</param>
        /// <returns>True, if not equal.</returns>
        public static bool operator !=(MergedRange r1, MergedRange r2)
        {
            return !(r1 == r2);
        }

        /// <summary>
        /// Checks for equality between two merged ranges.
        /// </summary>
        /// <param name="r1">The first range.</param>
        /// <param name="r2">The second range.</param>
        /// <returns>True, if equal.</returns>
        public static bool operator ==(MergedRange r1, MergedRange r2)
        {
            // object.Equals handles nulls before calling the Equals override, so comparing with
            // null does not throw.
            return object.Equals(r1, r2);
        }

        /// <summary>
        /// Checks if this range overlaps a block.
        /// </summary>
        /// <param name="other">The other block.</param>
        /// <returns>True, if blocks overlap.</returns>
        public bool OverlapsWith(MergedRange other)
        {
            // The bounds are inclusive: ranges that only touch edges, such as a column 0 range of
            // width 2 and a range at column 2, count as overlapping.
            return other.mColumn <= mColumn + mWidth && mColumn <= other.mColumn + other.mWidth &&
                other.mRow <= mRow + mHeight && mRow <= other.mRow + other.mHeight;
        }

        /// <summary>
        /// Gets or sets the column of the merged block.
        /// </summary>
        public int Column
        {
            get { return this.mColumn; }
            set { this.mColumn = value; }
        }

        /// <summary>
        /// Gets or sets the row of the merged block.
        /// </summary>
        public int Row
        {
            get { return this.mRow; }
            set { this.mRow = value; }
        }

        /// <summary>
        /// Gets or sets the width of the merged block.
        /// </summary>
        public int Width
        {
            get { return this.mWidth; }
            set { this.mWidth = value; }
        }

        /// <summary>
        /// Gets or sets the height of the merged block.
        /// </summary>
        public int Height
        {
            get { return this.mHeight; }
            set { this.mHeight = value; }
        }
    }
}
