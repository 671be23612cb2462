/*
 * Wraps a two-dimensional and a one-dimensional array of Expressions.Base values as values of
 * their own. Both throw when compared, and both show only their first element as text. VectorBase
 * turns into MatrixBase through ToStringVector by laying its items out as a single-column array.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.ExpressionParser
{
    internal class MatrixBase : Expressions.Base
    {
        Expressions.Base[,] matrix;

        public MatrixBase(Expressions.Base[,] matrix)
        {
            this.matrix = matrix;
        }

        /// <summary>
        /// Empty holds one Number.Zero, so it has one element in each dimension and prints as that
        /// zero.
        /// </summary>
        public static readonly MatrixBase Empty = new MatrixBase(new Expressions.Base[,] { { Expressions.Number.Zero } });

        protected override int CompareTo(object obj)
        {
            throw new InvalidOperationException();
        }

        protected override Expressions.Base ToStringVector(IFormatProvider format)
        {
            return this;
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            // Length counts all elements, so only an array with a zero-sized dimension prints as
            // the empty string.
            if (this.matrix.Length == 0)
                return string.Empty;

            return this.matrix[0, 0].ToString(format, formatProvider);
        }

        public Expressions.Base[,] Value
        {
            get { return this.matrix; }
        }

        /// <summary>
        /// Columns reads dimension 0 and Rows dimension 1, so a matrix built by
        /// VectorBase.ToStringVector from 3 items has Columns 3 and Rows 1.
        /// </summary>
        public int Columns
        {
            get { return this.matrix.GetLength(0); }
        }

        public int Rows
        {
            get { return this.matrix.GetLength(1); }
        }

        /// <summary>
        /// True only when both dimensions match.
        /// </summary>
        public bool IsCompatibleWith(MatrixBase m)
        {
            return this.Columns == m.Columns && this.Rows == m.Rows;
        }
    }


    //
    //  Vector
    //
    internal class VectorBase : Expressions.Base
    {
        Expressions.Base[] v;

        /// <summary>
        /// ToArray puts the items into a new array, so later additions to the source sequence do
        /// not reach the vector.
        /// </summary>
        public VectorBase(IEnumerable<Expressions.Base> items)
        {
            this.v = System.Linq.Enumerable.ToArray(items);
        }

        public static readonly VectorBase Empty = new VectorBase(new Expressions.Base[] { });

        protected override int CompareTo(object obj)
        {
            throw new InvalidOperationException();
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            if (this.v.Length == 0)
                return string.Empty;

            return this.v[0].ToString(format, formatProvider);
        }

        protected override Expressions.Base ToStringVector(IFormatProvider format)
        {
            // Each item becomes one row of a single-column array, with item i at [i, 0].
            Expressions.Base[,] mat = new Expressions.Base[this.v.Length, 1];
            for (int row = 0; row < this.v.Length; row++)
            {
                mat[row, 0] = this.v[row];
            }

            return new MatrixBase(mat);
        }

        protected override Expressions.Base ToStringMatrix(IFormatProvider format)
        {
            return this;
        }

        public Expressions.Base[] Value
        {
            get { return this.v; }
        }

        public int Length
        {
            get { return this.v.Length; }
        }
    }
}
