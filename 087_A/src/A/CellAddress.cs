using System;
using System.Diagnostics;

namespace A
{
    /// <summary>
    /// Reprsents an address of a cell.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    struct CellAddress
    {
        private int mColumn;
        private int mRow;

        /// <summary>
        /// Initializes new instance of this type.
        /// </summary>
        /// <param name="column">Column index zero-based.</param>
        /// <param name="row">Row index zero-based.</param>
        public CellAddress(int column, int row)
        {
            mColumn = column;
            mRow = row;
        }

        /// <summary>
        /// Converts the address to a string in A1 notation.
        /// </summary>
        /// <returns>The string representation of the address.</returns>
        public override string ToString()
        {
            return string.Format("{0}{1}",
                CellAddress.Validate(this.mColumn),
                this.mRow + 1);
        }

        /// <summary>
        /// Gets hash code of the address.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Rows of 65536 or more overlap the column bits, which only causes hash collisions.
            return (this.mColumn << 16) + this.mRow;
        }

        /// <summary>
        /// Compares the address with another object for equality.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is CellAddress))
                return false;

            CellAddress address = (CellAddress)obj;
            return this.mRow == address.mRow &&
                this.mColumn == address.mColumn;
        }

        /// <summary>
        /// Compares two addresses for inequality.
        /// </summary>
        /// <param name="first">The first address.</param>
        /// <param name="second">The second address.</param>
        /// <returns>True if not equal.</returns>
        public static bool operator !=(CellAddress first, CellAddress second)
        {
            return !(object.Equals(first, second));
        }

        /// <summary>
        /// Compares two addresses for equality.
        /// </summary>
        /// <param name="first">The first address.</param>
        /// <param name="second">The second address.</param>
        /// <returns>True if equal.</returns>
        public static bool operator ==(CellAddress first, CellAddress second)
        {
            return object.Equals(first, second);
        }

        /// <summary>
        /// Converts a zero-based column into letters in bijective base 26, so 0 gives A, 25 gives
        /// Z, 26 gives AA and 701 gives ZZ.
        /// </summary>
        private static string Validate(int z)
        {
            string base26 = "";
            int n = z + 1;

            // The loop starts at the letter count of the result, found from the base-26 logarithm.
            for (int i = Convert.ToInt32(Math.Log(Convert.ToDouble(25 * (Convert.ToDouble(n) + 1))) / Math.Log(26)) - 1; i >= 0; i--)
            {
                // Counts the columns named with fewer than i+1 letters, which is the offset for
                // the current digit.
                long xpow = (Convert.ToInt64(Math.Pow(26, i + 1)) - 1) / 25 - 1;
                if (n > xpow)
                    base26 += ((char)(((n - xpow - 1) / Convert.ToInt32(Math.Pow(26, i)) % 26) + 'A'));
            }
            return base26;
        }

        /// <summary>
        /// Gets the column part of the address, zero-based.
        /// </summary>
        public int Column
        {
            get { return this.mColumn; }
        }

        /// <summary>
        /// Gets the row part of the address, zero-based.
        /// </summary>
        public int Row
        {
            get { return this.mRow; }
        }
    }
}
